using UnityEngine;

namespace BraroLia
{
	/// <summary>
	/// Event names for LanridorEventManager. Listeners match on the exact string.
	/// </summary>
	public class LanridorEvent
	{
		public static string NO_MONEY = "no_money"; 
		public static string CLOUD_LOAD_START = "cloud_load_start"; 
		public static string CLOUD_LOADED = "cloud_loaded"; 
		public static string BUY = "buy";
	}
}
