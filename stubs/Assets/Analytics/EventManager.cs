// Stand-in for the analytics service: level events are written to the log.
using UnityEngine;

namespace AnalytiAll
{
	public static class EventManager
	{
		public static void StartLevel(string level, string status)
		{
			Debug.Log("[Analytics] StartLevel " + level + ": " + status);
		}

		public static void LevelWin(string level, string status)
		{
			Debug.Log("[Analytics] LevelWin " + level + ": " + status);
		}
	}
}
