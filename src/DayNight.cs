/*
 * Runs a day-night cycle in which colorTimer moves back and forth between 0 and 720. Its fraction
 * blends the fog and skybox tint from nightCol to dayCol and sets the light intensity from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayNight : MonoBehaviour {

	public Material skyBox;
    float seconds;
	
	float colorTimer;
	bool toDay;

	public Text timeTEXT;

	public Color dayCol;
	public Color nightCol;
	
	private Light dirLight;

	// Use this for initialization
	void Start()
	{
		// Detaching the object stops it from following its former parent's movement.
		transform.parent = null;
		dirLight = GetComponent<Light>();
		// Starts at a random point in the cycle with the timer rising toward day.
		seconds = Random.Range(0,720);
		colorTimer = seconds;
		toDay = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
        seconds += Time.deltaTime;
        if (seconds >= 1440)
        {
            seconds = 0;
        }
		
		if(toDay)
		{
			colorTimer += Time.deltaTime;
		}
		else
		{
			colorTimer -= Time.deltaTime;
		}
		
		if(colorTimer >= 720)
		{
			toDay = false;
			colorTimer = 720;
		}
		
		if(colorTimer <= 0)
		{
			toDay = true;
			colorTimer = 0;
		}
		
		// For example, at colorTimer 360 the ratio is 0.5, which gives a colour halfway between
		// night and day and an intensity of 0.5.
		RenderSettings.fogColor = Color.Lerp(nightCol, dayCol, colorTimer/720);
		skyBox.SetColor("_Tint", Color.Lerp(nightCol, dayCol, colorTimer/720));
		
		dirLight.intensity = colorTimer/720;
	}
}
