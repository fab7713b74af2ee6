using UnityEngine;

public class SkyboxManager : MonoBehaviour
{
	private Transform camTr;
	private Camera cam;
	public Transform up, down;
	private float blend;
	public Color fogDeep, fogSurface;
	/// <summary>
	/// Starts at 0, so the first frame's crossing test measures from y 0.
	/// </summary>
	private float oldPositionY;


	void Start()
	{
		// cache the camera transform for performance
		cam = Camera.main;
		camTr = cam.transform;
		// set the skybox according to the initial position
		SetSkybox();
		// keep it for a second or so more to avoid flickering 
		Invoke("SetSkybox", 1);
	}

	// Update is called once per frame
	void Update()
	{
		// are we inside range or maybe going outside it?
		if (camTr.position.y < up.position.y && camTr.position.y > down.position.y)
		{
			SetSkybox();
		}
		else
		{
			// but what if we were out of range and came inside?
			if ((oldPositionY > down.position.y && camTr.position.y <= down.position.y) || (oldPositionY<up.position.y && camTr.position.y >= up.position.y))
				SetSkybox();
		}
		// update the new position for future comparison
		oldPositionY = camTr.position.y;
	}

	/// <summary>
	/// Blend runs from 0 at down to 1 at up; a camera halfway between gives 0.5.
	/// </summary>
	public void SetSkybox()
	{
		// mathf.clamp will be useful when the station is more or less deep down
		blend = Mathf.Clamp(Mathf.InverseLerp(down.position.y, up.position.y, camTr.position.y), 0, 1);
		// set the values of everything needed based on the blend
		RenderSettings.skybox.SetFloat("_Blend", blend);
		// Far clip goes from 95 when deep to 140 at the surface.
		cam.farClipPlane = 95 + blend * 45;
		RenderSettings.fogStartDistance = 10 + (blend * 300);
		// Fog spans 10–93 when deep and 310–393 at the surface.
		RenderSettings.fogEndDistance = 93 + (blend * 300);
		RenderSettings.fogColor = Color.Lerp(fogDeep, fogSurface, blend);
	}
}
