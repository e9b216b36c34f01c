/*
 * Keeps a reactive collection of stage entries in step with a PbStage message. It goes through
 * ReactiveMapperTools.MapList when the message has a list and clears the collection when it has
 * none.
 */
using ProtoBuf;
using UniRx;

namespace ixtaro
{
	public class ReactivePbStage : MVP.Model , IReactiveMapper , IReactiveMapper<PbStage>
	{
		[Exportable("stages")]
		public ReactiveCollection<ReactivePbStage_Entry> stages = new ReactiveCollection<ReactivePbStage_Entry>();


		public ReactivePbStage()
		{
			// Nothing to do
		}

		public ReactivePbStage(PbStage mappable)
		{
			Map(mappable);
		}


		public void Map(PbStage src)
		{
			

			if(src.stages != null)
			{
				global::ReactiveMapperTools.MapList(src.stages, stages);
			}
			else
			{
				stages.Clear();
			}

		}
	}
}
