using UnityEngine;

/// <summary>
/// A route waypoint and the waypoints that follow it.
/// </summary>
public class WP : MonoBehaviour
{
	public Transform[] next_wps;
}
