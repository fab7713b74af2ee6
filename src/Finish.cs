/*
 * Reports the finish to MissionController when a Player-tagged collider enters this trigger.
 */
using UnityEngine;
public class Finish : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			MissionController.Instance.ReachFinish();
		}
	}
}
