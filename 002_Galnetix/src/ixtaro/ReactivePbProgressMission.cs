using System.Collections.Generic;
using ProtoBuf;
using UniRx;

namespace ixtaro
{
	/// <summary>
	/// Unlike the other containers, missions is a plain List of raw Entry messages. It is not
	/// reactive and is not initialised here, so it starts out null.
	/// </summary>
	public class ReactivePbProgressMission : MVP.Model , IReactiveMapper , IReactiveMapper<PbProgressMission>
	{
		[Exportable("missions")]
		public List<global::ixtaro.PbProgressMission.Entry> missions;


		public ReactivePbProgressMission()
		{
			// Nothing to do
		}

		public ReactivePbProgressMission(PbProgressMission mappable)
		{
			Map(mappable);
		}


		public void Map(PbProgressMission src)
		{
			// Both branches use missions directly, so the list is created first when it is still null.
			if(missions == null)
			{
				missions = new List<global::ixtaro.PbProgressMission.Entry>();
			}
			if(src.missions != null)
			{
				global::ReactiveMapperTools.MapList(src.missions, missions);
			}
			else
			{
				missions.Clear();
			}

		}
	}
}
