/*
 * Base model that takes a handle from a static counter at construction, starting at 0, and on
 * dispose removes the entry under that handle from the shared static Models dictionary.
 */
using System.Collections.Generic;

namespace MVP
{
	public class Model : DisposableBase
	{
		private static int s_handleIncrement = 0;
		public static Dictionary<int, Model> Models { get; private set; }

		static Model() { Models = new Dictionary<int, Model>(); }

		protected Model() { Handle = s_handleIncrement++; }

		public int Handle { get; private set; }

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (Models.ContainsKey(Handle))
				Models.Remove(Handle);
		}
	}
}
