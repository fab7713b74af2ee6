using UnityEngine;

/// <summary>
/// Analytics events. No analytics SDK can be had, so each event is written to the log with its
/// parameters, e.g. "Flurry: Upgrade Sub1_SKILL_SPEED 3". The first instance survives scene loads,
/// and later copies destroy themselves.
/// </summary>
public class LANRIDORFlurry : MonoBehaviour
{
	public static LANRIDORFlurry Instance { get; private set; }

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void pSetEventStr(string eventName)
	{
		Debug.Log("Flurry: " + eventName);
	}

	public void pSetEventKeyVal(string eventName, string value)
	{
		Debug.Log("Flurry: " + eventName + " " + value);
	}

	public void pSetEventNameKeyVal(string eventName, string key, string value)
	{
		Debug.Log("Flurry: " + eventName + " " + key + " " + value);
	}
}
