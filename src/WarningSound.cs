using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays Sounds' warning clip every interval seconds while any warning is on, the first time as
/// soon as one comes on.
/// </summary>
public class WarningSound : MonoBehaviour
{
	public enum WarningType
	{
		tooDeep,
		lowAir,
		lowHp
	}

	private static WarningSound _instance;

	public static WarningSound Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<WarningSound>();
			}
			return _instance;
		}
	}

	public float interval = 1f;

	// A set, so adding a warning that is already on changes nothing.
	private HashSet<WarningType> warnings = new HashSet<WarningType>();
	private float timer;

	public void AddWarning(WarningType type)
	{
		warnings.Add(type);
	}

	public void RemoveWarning(WarningType type)
	{
		warnings.Remove(type);
	}

	void Update()
	{
		if (warnings.Count == 0)
		{
			timer = 0f;
			return;
		}
		timer -= Time.deltaTime;
		if (timer <= 0f)
		{
			Sounds.Instance.PlaySound(Sounds.Instance.warning);
			timer = interval;
		}
	}
}
