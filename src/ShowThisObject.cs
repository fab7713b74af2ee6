/*
 * On start, activates one object and deactivates another, skipping any reference that is
 * unassigned.
 */
using UnityEngine;

public class ShowThisObject : MonoBehaviour 
{
	public GameObject objectToShow;
	public GameObject objectToHide;

	void Start () 
	{
		if(objectToShow)	objectToShow.SetActive(true);
		if(objectToHide)		objectToHide.SetActive(false);
	}
}
