using UnityEngine;

/// <summary>
/// Keeps one looping ambient clip playing for the player's zone: surface, underwater or deep.
/// Deepness reports the zone every frame; the clip changes only when the zone does.
/// </summary>
public class AmbientSelector : MonoBehaviour
{
	private static AmbientSelector _instance;

	public static AmbientSelector Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<AmbientSelector>();
			}
			return _instance;
		}
	}

	public AudioSource audioSource;
	public AudioClip surface, underwater, deep;

	private bool isUnderwater;
	private bool isDeep;
	private AudioClip current;

	public void SetUnderwater(bool value)
	{
		isUnderwater = value;
		SelectClip();
	}

	public void SetDeepUnderwater(bool value)
	{
		isDeep = value;
		SelectClip();
	}

	void SelectClip()
	{
		AudioClip clip = isDeep ? deep : isUnderwater ? underwater : surface;
		if (clip != current)
		{
			current = clip;
			audioSource.clip = clip;
			audioSource.loop = true;
			audioSource.Play();
		}
	}
}
