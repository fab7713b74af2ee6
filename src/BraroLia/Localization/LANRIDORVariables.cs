using System.Collections.Generic;
using UnityEngine;

namespace BraroLia.Localization
{
	/// <summary>
	/// Persistent named values such as "%MONEY%". The defaults come from defaultVariables, and a
	/// value saved in PlayerPrefs replaces its default on wake. The first instance survives scene
	/// loads, and later copies destroy themselves.
	/// </summary>
	public class LANRIDORVariables : MonoBehaviour
	{
		public static LANRIDORVariables Instance{ get; private set;}

		public List<CustomVariables> defaultVariables;

		private Dictionary<string, float> variables = new Dictionary<string, float> ();

		void Awake ()
		{
			if (Instance == null) {
				Instance = this;
				DontDestroyOnLoad (gameObject);
				foreach (CustomVariables variable in defaultVariables) {
					SetVariable (variable.name, variable.value);
					LoadVariable (variable.name);
				}
			} else {
				Destroy (gameObject);
			}
		}

		/// <summary>
		/// Sets the value in memory only; it is lost when the game closes.
		/// </summary>
		public void SetVariable (string name, float value)
		{
			variables [name] = value;
		}

		public void SaveVariable (string name, float value)
		{
			SetVariable (name, value);
			PlayerPrefs.SetFloat (name, value);
		}

		/// <summary>
		/// Does nothing when no value was saved under name.
		/// </summary>
		public void LoadVariable (string name)
		{
			if (PlayerPrefs.HasKey (name)) {
				SetVariable (name, PlayerPrefs.GetFloat (name));
			}
		}

		public bool HasVariable (string name)
		{
			return variables.ContainsKey (name);
		}

		/// <summary>
		/// An unknown name gives 0.
		/// </summary>
		public float GetVariable (string name)
		{
			float value;
			variables.TryGetValue (name, out value);
			return value;
		}

		public int GetInt (string name)
		{
			return (int)GetVariable (name);
		}

		public bool GetBool (string name)
		{
			return GetVariable (name) != 0f;
		}
	}
}
