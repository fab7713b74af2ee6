using UnityEngine;

namespace BraroLia.Localization
{
	/// <summary>
	/// Persistent table of texts read from Resources/localization.json: each key holds one text per
	/// language, English first. The first instance survives scene loads, and later copies destroy
	/// themselves.
	/// </summary>
	public class LANRIDORLocalization : MonoBehaviour
	{
		public static LANRIDORLocalization Instance{ get; private set;}

		private JSONObject texts;

		void Awake ()
		{
			if (Instance == null) {
				Instance = this;
				DontDestroyOnLoad (gameObject);
				texts = new JSONObject (Resources.Load<TextAsset> ("localization").text);
			} else {
				Destroy (gameObject);
			}
		}

		/// <summary>
		/// language indexes the key's texts, 0 for the first. A key the table lacks comes back as
		/// itself, so a cost such as "500" shows as it is.
		/// </summary>
		public string GetText (string key, int language)
		{
			JSONObject text = texts.GetField (key);
			return text == null ? key : text [language].str;
		}
	}
}
