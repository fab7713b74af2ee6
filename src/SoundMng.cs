using UnityEngine;

/// <summary>
/// Persistent menu and result sounds: PlaySound plays the type's clip once on audioSource. The
/// first instance survives scene loads, and later copies destroy themselves.
/// </summary>
public class SoundMng : MonoBehaviour
{
	public enum SoundType
	{
		PressKey,
		Win,
		Loss,
		Buy
	}

	public static SoundMng Instance { get; private set; }

	public AudioSource audioSource;
	public AudioClip pressKey, win, loss, buy;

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

	public void PlaySound(SoundType type)
	{
		// The clips are listed in SoundType order.
		AudioClip[] clips = { pressKey, win, loss, buy };
		audioSource.PlayOneShot(clips[(int)type]);
	}
}
