/*
 * Keeps a server-aligned clock by pairing a marked UTC time with Unity's realtime clock at the
 * moment of marking, so later reads add the elapsed realtime to that mark. Until
 * SetCurrentUtcServerTime is called, the mark is the device's own UTC time. Now, Today and
 * FirstDayOfWeek are all derived from UtcNow.
 */
using UnityEngine;
using UniLinq;

namespace MVP
{
	public static class ServerTime
	{
		static float markedRealtimeSinceStartup;
		static System.DateTime markedUtcTime;

		static ServerTime ()
		{
			markedUtcTime = System.DateTime.UtcNow;
			markedRealtimeSinceStartup = Time.realtimeSinceStartup;
		}

		public static void SetCurrentUtcServerTime (System.DateTime currentUtcTime)
		{
			markedUtcTime = currentUtcTime;
			markedRealtimeSinceStartup = Time.realtimeSinceStartup;
		}

		public static System.DateTime UtcNow
		{
			get{
				try{
					return markedUtcTime.AddSeconds (Time.realtimeSinceStartup - markedRealtimeSinceStartup);
				}catch{
					Debug.LogWarning ("ServerTime.Now Getting failing...");
					return System.DateTime.UtcNow;
				}
			}
		}

		public static System.DateTime Now
		{
			get{
				try{
					// Shifts device local time by the gap between server UTC and device UTC, so a
					// server running 5 seconds ahead adds 5 seconds to local time.
					return System.DateTime.Now + (UtcNow - System.DateTime.UtcNow);
                }
                catch (System.Exception ex){
                    Debug.LogWarning(ex);
                    Debug.LogWarning ("ServerTime.Now Getting failing...");
					return System.DateTime.Now;
				}
			}
		}

		public static System.DateTime Today
		{
			get{
				System.DateTime now = Now;
				return now.AddHours (-now.Hour).AddMinutes (-now.Minute).AddSeconds (-now.Second).AddMilliseconds (-now.Millisecond);
			}
		}

		public static System.DateTime FirstDayOfWeek
		{
			get{
				System.DateTime firstDayOfTheWeek = Today;
				// DayOfWeek counts Sunday as 0, so this steps back to Sunday midnight; a Wednesday
				// (3) goes back 3 days.
				firstDayOfTheWeek = firstDayOfTheWeek.AddDays (-(int)firstDayOfTheWeek.DayOfWeek);
				return firstDayOfTheWeek;
			}
		}
	}
}
