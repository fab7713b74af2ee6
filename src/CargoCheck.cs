/*
 * Each frame, checks whether the active truck is within 10 units and faces roughly the same way.
 * If it does, the truck gets this city as its start and a mission, and the mission giver is
 * hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CargoCheck : MonoBehaviour
{

	private GControler gc;

	void Start()
	{
		gc = FindObjectOfType<GControler> ();
	}

	void Update()
	{
		// A dot product above zero means the two forward vectors are less than 90 degrees apart.
		if (Vector3.Distance (transform.position, gc.truckChanger [gc.idTruck].transform.position) <= 10
		&& Vector3.Dot (transform.forward, gc.truckChanger [gc.idTruck].transform.forward) > 0)
			TakeCargo ();
	}

	public void TakeCargo()
	{
		gc.truckChanger[gc.idTruck].GetComponent<TruckManager>().startCity = GetComponent<CityInfo>().cityId;
		gc.truckChanger[gc.idTruck].GetComponent<TruckManager>().MissionSet();
		transform.parent.GetComponent<missionGiverCargo>().Invis();
	}
}
