using UnityEngine;

public class WayPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ship"))
        {
            // Every collider tagged Ship must carry BotAi on the same object.
            BotAi ai = other.GetComponent<BotAi>();
            ai.ReachWayPoint(transform);
        }
    }
}
