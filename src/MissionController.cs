/*
 * Runs the current mission through a lazily found singleton. On Awake it activates the chosen
 * mission and places the player's submarine at that mission's start. Wrecked ships are removed
 * from the target list. The mission is won when that list is empty and no target position remains,
 * or when ReachFinish is called. Win asks GameManager for a delayed win only once. Being seen
 * loses a stealth mission.
 */
using BraroLia;
using UnityEngine;

public class MissionController : MonoBehaviour {

    private static MissionController _instance;

    public static MissionController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MissionController>();
            }
            return _instance;
        }
    }

    public Mission[] missions;
    public Mission mission;
    private int levelCurrent;
    private bool isCompleted;
    public Transform playersSubmarine;

    // Use this for initialization
    void Awake () {
        PlayerPrefs.SetInt("levelMax", missions.Length);
        // The stored level number is one-based, so level 1 selects missions[0].
        levelCurrent = PlayerPrefs.GetInt("levelCurrent") - 1;
        mission = missions[levelCurrent];

        playersSubmarine.position = mission.playersStartPosition.position;
        playersSubmarine.rotation = mission.playersStartPosition.rotation;

        mission.gameObject.SetActive(true);
	}
	
	void CheckIfMissionCompleted () {
		if(mission.targetsToDetroy.Count == 0 && !mission.playersTargetPosition)
        {
            Win();
        }
	}

    void Win()
    {
        if (!isCompleted)
        {
            Debug.Log("Сокровища, слава, шлюхи и ром! Йо-хо-хо!");
            isCompleted = true;
            FindObjectOfType<GameManager>().DelayedWin(3f);
        }
    }

    public void ReachFinish()
    {
        Win();
    }

    public void WreckShip(GameObject ship)
    {
        if(mission.targetsToDetroy.Remove(ship))
        {
            CheckIfMissionCompleted();
        }
    }

    public void EnemySawPlayer()
    {
        if (mission.isStealthMission)
        {
            FindObjectOfType<GameManager>().Lose(0);
        }
    }
}
