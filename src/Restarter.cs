using UnityEngine;

public class Restarter : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTriggerEnter(Collider other)
	{
		// The player entering this trigger is rescued. Objects tagged NoneTag are destroyed, and
		// the two checks are independent.
		if (other.tag == "Player")
		{
			GControler.Instance.Rescue();
		}

	    if (other.tag == "NoneTag")
	    {
	        Destroy(other.gameObject);
	    }
    }
}
