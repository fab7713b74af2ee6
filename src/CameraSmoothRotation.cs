/*
 * Each frame eases this object toward one transform's position at rate 5 and toward another's
 * rotation at a slower 0.3, both scaled by frame time.
 */
using UnityEngine;

public class CameraSmoothRotation : MonoBehaviour
{
	public Transform copyRotationFrom;
	public Transform copyPositionFrom;
	void Start()
	{
		
	}

	void Update()
	{
		transform.position = Vector3.Lerp(transform.position, copyPositionFrom.position, Time.deltaTime * 5f);
		transform.rotation = Quaternion.Slerp(transform.rotation, copyRotationFrom.rotation, Time.deltaTime * 0.3f);
	}
}
