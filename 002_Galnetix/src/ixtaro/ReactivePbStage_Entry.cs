/*
 * Mirrors one stage entry. stage_server_id is a plain field, so changing it raises no event, while
 * stage_level is reactive. Map copies both on every call.
 */
using System;
using ProtoBuf;
using UniRx;

namespace ixtaro
{
	public class ReactivePbStage_Entry : MVP.Model , IReactiveMapper , IReactiveMapper<PbStage.Entry>
	{
		[Exportable("stage_server_id")]
		public Int32 stage_server_id;

		[Exportable("stage_level")]
		public ReactiveProperty<Int32> stage_level = new ReactiveProperty<Int32>();


		public ReactivePbStage_Entry()
		{
			// Nothing to do
		}

		public ReactivePbStage_Entry(PbStage.Entry mappable)
		{
			Map(mappable);
		}


		public void Map(PbStage.Entry src)
		{
			stage_server_id = src.stage_server_id;
			

			stage_level.Value = src.stage_level;
			

		}
	}
}
