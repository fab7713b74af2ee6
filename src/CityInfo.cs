using UnityEngine;
using UnityEngine.UI;

public class CityInfo : MonoBehaviour {

	/// <summary>
	/// Id of this city, read as a truck's start city when cargo is taken here.
	/// </summary>
	public int cityId;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
