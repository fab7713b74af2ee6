/*
 * Acts as a mission checkpoint trigger. When an object tagged Player enters, an active finish
 * effect is hidden and GControler re-checks its point list. A finish point awards the win once,
 * with the score for the current level. Any other point, or a finish point entered again, moves
 * the respawn position and rotation here.
 */
using UnityEngine;

using System.Collections;

[System.Serializable]
public class MissionPoint : MonoBehaviour
{
    public bool isFinish = false;
    public int missionId;
    public GameObject finishFx;

    private bool isGetReward;

    // Use this for initialization
    void Start()
    {
        isGetReward = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
            return;

        //ejection finish fx
        if (finishFx.activeInHierarchy)
        {
            finishFx.SetActive(false);
            GControler.Instance.CheckListPoints();
        }

        // levelCurrent is used as 1-based, so level 1 reads scoresWin[0].
        if (isFinish && !isGetReward)
        {
            //show win
            GControler.Instance.gm.Win(GControler.Instance.scoresWin[PlayerPrefs.GetInt("levelCurrent") - 1]);
            isGetReward = true;
        }
        else
        {
            //set start position 
            GControler.Instance.startPosition.position = transform.position;
            GControler.Instance.startPosition.rotation = transform.rotation;

        }



    }

    IEnumerator WaitAndFinish(float waitTime)
    {
        GControler.Instance.barCheckPoints.SetCheckpointsTxt(GControler.Instance.listMissionPoints.Count - 1, GControler.Instance.listMissionPoints.Count - 1);
        yield return new WaitForSeconds(waitTime);

        //show win
        GControler.Instance.gm.Win(GControler.Instance.scoresWin[PlayerPrefs.GetInt("levelCurrent") - 1]);
    }
}
