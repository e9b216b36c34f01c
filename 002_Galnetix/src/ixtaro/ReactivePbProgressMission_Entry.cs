/*
 * Holds one progress mission entry's id and count as reactive integers. Map overwrites both on
 * every call, and the constructor taking an entry maps it once at creation.
 */
using System;
using ProtoBuf;
using UniRx;

namespace ixtaro
{
	public class ReactivePbProgressMission_Entry : MVP.Model , IReactiveMapper , IReactiveMapper<PbProgressMission.Entry>
	{
		[Exportable("id")]
		public ReactiveProperty<Int32> id = new ReactiveProperty<Int32>();

		[Exportable("count")]
		public ReactiveProperty<Int32> count = new ReactiveProperty<Int32>();


		public ReactivePbProgressMission_Entry()
		{
			// Nothing to do
		}

		public ReactivePbProgressMission_Entry(PbProgressMission.Entry mappable)
		{
			Map(mappable);
		}


		public void Map(PbProgressMission.Entry src)
		{
			id.Value = src.id;
			

			count.Value = src.count;
			

		}
	}
}
