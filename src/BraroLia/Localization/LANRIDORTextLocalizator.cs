using UnityEngine;
using UnityEngine.UI;

namespace BraroLia.Localization
{
	/// <summary>
	/// Shows textKey on the Text beside it, redrawn every frame because costs change after the key
	/// is set. Parts joined by '+' are shown one after the other with a space between: a %NAME%
	/// part shows that variable as a whole number, any other part its first-language text.
	/// "DISTANCE+%Torpedo_DISTANCE%" shows "Distance 300".
	/// </summary>
	public class LANRIDORTextLocalizator : MonoBehaviour
	{
		public string textKey = "";

		private Text text;

		void Awake ()
		{
			text = GetComponent<Text> ();
		}

		void Update ()
		{
			string[] parts = textKey.Split ('+');
			for (int i = 0; i < parts.Length; i++) {
				if (parts [i].StartsWith ('%')) {
					parts [i] = LANRIDORVariables.Instance.GetInt (parts [i]).ToString ();
				} else {
					parts [i] = LANRIDORLocalization.Instance.GetText (parts [i], 0);
				}
			}
			text.text = string.Join (" ", parts);
		}
	}
}
