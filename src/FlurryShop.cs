using UnityEngine;

public class FlurryShop : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Reports an event whenever the shop opens and closes.
	/// </summary>
	void OnEnable()
	{
		LANRIDORFlurry.Instance.pSetEventStr("Shop");
	}

	void OnDisable()
	{
		LANRIDORFlurry.Instance.pSetEventStr("Close Shop");
	}
}
