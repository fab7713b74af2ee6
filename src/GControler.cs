using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-scene hub kept from the truck game: the player's vehicles (here the submarine), boosters,
/// level rewards, the respawn point and the checkpoints.
/// </summary>
public class GControler : MonoBehaviour
{
	private static GControler _instance;

	public static GControler Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GControler>();
			}
			return _instance;
		}
	}

	public GameObject[] truckChanger;
	public int idTruck;
	public int buster;
	public BraroLia.GameManager gm;
	// Reward per level, indexed by levelCurrent - 1.
	public int[] scoresWin;
	public Transform startPosition;
	public List<MissionPoint> listMissionPoints;
	public BarCheckPoints barCheckPoints;

	/// <summary>
	/// 0 pauses the game's sound, 1 resumes it.
	/// </summary>
	public void PauseUnpause(int state)
	{
		AudioListener.pause = state == 0;
	}

	/// <summary>
	/// Restart and Main Menu leave the paused level without resuming: the pause ends with the level.
	/// </summary>
	void OnDestroy()
	{
		PauseUnpause(1);
	}

	/// <summary>
	/// A point counts as passed once its finishFx is hidden. The finish is left out of both counts,
	/// as MissionPoint.WaitAndFinish leaves it out of the total.
	/// </summary>
	public void CheckListPoints()
	{
		int passed = 0;
		foreach (MissionPoint point in listMissionPoints)
		{
			if (!point.isFinish && !point.finishFx.activeSelf)
			{
				passed++;
			}
		}
		barCheckPoints.SetCheckpointsTxt(passed, listMissionPoints.Count - 1);
	}

	/// <summary>
	/// Puts the vehicle in use back at the respawn point, stopped.
	/// </summary>
	public void Rescue()
	{
		Transform truck = truckChanger[idTruck].transform;
		truck.position = startPosition.position;
		truck.rotation = startPosition.rotation;
		truck.GetComponentInChildren<Rigidbody>().velocity = Vector3.zero;
	}
}
