using UnityEngine;

namespace BraroLia.Localization
{
	/// <summary>
	/// Persistent holder of the skill icons, one per skill in the balance's skill order. The first
	/// instance survives scene loads, and later copies destroy themselves.
	/// </summary>
	public class LanridorSkillsIcons : MonoBehaviour
	{
		public static LanridorSkillsIcons Instance{ get; private set;}

		public Sprite[] icons;

		void Awake ()
		{
			if (Instance == null) {
				Instance = this;
				DontDestroyOnLoad (gameObject);
			} else {
				Destroy (gameObject);
			}
		}
	}
}
