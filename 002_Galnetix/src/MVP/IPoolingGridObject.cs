using UnityEngine;

namespace MVP
{
	/// <summary>
	/// An entity that a PoolingGrid shows at a grid index and takes back to its pool when the index
	/// leaves the view.
	/// </summary>
	public interface IPoolingGridObject
	{
		GameObject gameObject { get; }

		PoolingGrid GridController { get; set; }

		int Index { get; }

		void OnEntityInit();

		void OnActivate(PoolingGrid controller, int index);

		void OnRefresh(PoolingGrid controller, int index);
	}
}
