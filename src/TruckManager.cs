using UnityEngine;

public class TruckManager : MonoBehaviour
{
	// Id of the city where the current cargo was taken.
	public int startCity;
	public CargoManager cargo;

	/// <summary>
	/// Takes the cargo on: its object is shown, and CargoManager refills its health on enable.
	/// </summary>
	public void MissionSet()
	{
		cargo.gameObject.SetActive(true);
	}
}
