using UnityEngine;

public class DiversNavmesh : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		// Pins this object to its parent horizontally, leaving only height free.
		transform.localPosition = new Vector3(0f, transform.localPosition.y, 0f);
	}
}
