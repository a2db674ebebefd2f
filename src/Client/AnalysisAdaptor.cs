/*
 * Queues analytics events from any thread under a lock and sends them in ExecuteEvents, which then
 * empties the queue. Player and username data are read when the queue is replayed, not when an
 * event is added.
 */
using System.Collections.Generic;
using DorraTec.Data;

namespace DorraTec.Client
{
	public class AnalysisAdaptor
	{
		private static List<AnalysisType> events = new List<AnalysisType>();

		public static void AddEvent(AnalysisType analysisType)
		{
			lock (events)
			{
				events.Add(analysisType);
			}
		}

		public static void ExecuteEvents()
		{
			lock (events)
			{
				foreach (var item in events)
				{
					switch (item)
					{
						case AnalysisType.Register:
							// A Gender value of 1 reports Male, and any other value reports
							// Female.
							Analysis.Register(Game.Username, Global.Player.Gender == 1 ? Gender.Male : Gender.Female);
							break;
						case AnalysisType.Login:
							Analysis.Login(Game.Username);
							break;
						case AnalysisType.Upgrade:
							Analysis.Upgrade(Game.Username, Global.Player.Level);
							break;
						case AnalysisType.WatchAd:
							Analysis.Ad(Global.Player.DaoXin.RequestedCount);
							break;
						case AnalysisType.XianYuan:
							Analysis.XianYuan(Global.Player.XianYuan.Count);
							break;
					}
				}

				events.Clear();
			}
		}
    }
}
