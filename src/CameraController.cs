/*
 * Moves the camera between configured viewpoints and adds a shake when the player is hit. Both
 * buttons go through SetPosition, which snaps the camera to a place and parents it there, toggles
 * the periscope overlay and refreshes the skybox. LateUpdate eases toward smoothFollow places and
 * jitters the camera while a Shake timer runs, showing the hit fader until the timer expires.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	[System.Serializable]
	public class CameraPlace
	{
		public Transform place;
		public bool smoothFollow;
		public bool usePeriscope;
	}
	public CameraPlace[] cameraPlaces;
	public GameObject periscopeImage;
	CameraPlace cameraPlace;
	public int currentCameraPlaceId = 0;
	Vector3 oldPosition;

	public bool isShaking = false;
	float shakeTimer;

	public GameObject hitGuiFader;
	public SkyboxManager skyboxManager;
	void Start()
	{
		cameraPlace = cameraPlaces[0];
		oldPosition = transform.position;
	}
	public void BTN_ChangeCamera()
	{
		// Wraps past the last place: with 3 places, id 2 goes back to 0.
		currentCameraPlaceId++;
		if (currentCameraPlaceId >= cameraPlaces.Length)
		{
			currentCameraPlaceId = 0;
		}

		SetPosition();
	}
	public void BTN_SetCamera(int id)
	{
		// Not range-checked; id must index cameraPlaces.
		currentCameraPlaceId = id;
		SetPosition();
	}

	public void Shake(float howLong)
	{
		shakeTimer = howLong;
		isShaking = true;
		hitGuiFader.SetActive(true);
	}
	void SetPosition()
	{
		cameraPlace = cameraPlaces[currentCameraPlaceId];
		transform.position = cameraPlace.place.position;
		transform.rotation = cameraPlace.place.rotation;
		oldPosition = transform.position;

		periscopeImage.SetActive(cameraPlace.usePeriscope);
		transform.SetParent(cameraPlace.place);

		skyboxManager.SetSkybox();
	}
	void LateUpdate()
	{
		if (cameraPlace.smoothFollow)
		{
			// Lerps from last frame's position, stored at the end of LateUpdate, by a fraction of
			// 4 times deltaTime.
			transform.position = Vector3.Lerp(oldPosition, cameraPlace.place.position, Time.deltaTime * 4f);
			transform.rotation = Quaternion.Slerp(transform.rotation, cameraPlace.place.rotation, Time.deltaTime * 0.2f);
		}

		if (isShaking)
		{
			transform.position += Random.insideUnitSphere * 0.1f;
			shakeTimer -= Time.deltaTime;
			if (shakeTimer < 0f)
			{
				isShaking = false;
				hitGuiFader.SetActive(false);
			}
		}

		oldPosition = transform.position;
	}
}
