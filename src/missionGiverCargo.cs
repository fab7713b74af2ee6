using UnityEngine;

public class missionGiverCargo : MonoBehaviour
{
	/// <summary>
	/// Hides the giver with its cargo point, so the cargo is not taken twice.
	/// </summary>
	public void Invis()
	{
		gameObject.SetActive(false);
	}
}
