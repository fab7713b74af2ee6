/*
 * Runs the pause and end-of-level flow of the game scene. The buttons reload the "Game" scene or
 * load "Menu", and pausing switches Time.timeScale between 0 and 1. Win and Lose add the earned
 * score to the saved "scores" pref and to the "%MONEY%" variable, then open their popup. Every
 * scene change first sets Time.timeScale back to 1, so the next scene does not start frozen. The
 * current level lives in the "levelCurrent" pref, which ButtonNextLevel raises and the reloaded
 * Game scene reads. DelayedWin schedules at most one delayed Win, and the alreadylose flag stops
 * Lose from paying out twice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BraroLia.Localization;
using GBNHZ;

namespace BraroLia
{
	public class GameManager : MonoBehaviour 
	{
		[Header ("Game Parameters")]      
		public int scoresOnCurrentLevel;

		[Header ("GUI")]
		public GameObject popupPause; 
		public GameObject popupWin;
		public GameObject popupLose;
		public GameObject popupLoading;
		
		private bool alreadywin;
		private bool alreadylose;	

		private int playerId;
		private LanridorShop.CharacterBalance playerBalance;
		private float maneuverability,overclocking,braking;

		public void OpenGameUrl(string sUrl)
		{
			Application.OpenURL(sUrl);
		}

		public void ButtonRestart()
		{
			Time.timeScale = 1;
			LANRIDORFlurry.Instance.pSetEventStr("Replay Level " + PlayerPrefs.GetInt("levelCurrent"));
			SceneManager.LoadScene("Game");
			SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);
		}

		public void ButtonNextLevel()
		{			
			Debug.Log("<color=yellow><b>Уровень " + (PlayerPrefs.GetInt("levelCurrent") + 1).ToString() +" загружен</b></color>");

			Time.timeScale = 1;

			// levelCurrent is raised only while it is below levelMax, so on the last level this
			// button reloads that same level.
			if(PlayerPrefs.GetInt("levelCurrent") < PlayerPrefs.GetInt("levelMax"))
			{
				PlayerPrefs.SetInt("levelCurrent", PlayerPrefs.GetInt("levelCurrent") + 1);
			}
			
			SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);

			SceneManager.LoadScene("Game");
		}

		public void ButtonMainMenu()
		{
			Time.timeScale = 1;
			popupLoading.SetActive(true);
			LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu PW");
			SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);
			SceneManager.LoadScene("Menu");
		}

		public void ButtonPause(bool pauseOn)
		{			
			if(pauseOn)
			{
				// A timeScale of 0 stops scaled time and physics; GControler gets 0 on pause and 1
				// on resume.
				Time.timeScale = 0;
				GControler.Instance.PauseUnpause(0);
				popupPause.SetActive(true);
				GBNHZshow.Instance.Show("pause");
			}
			else
			{
				Time.timeScale = 1;
				GControler.Instance.PauseUnpause(1);
				popupPause.SetActive(false);
			}		
			
			SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);
		}		

		public void Win(int _scores = 0)
		{			
			// Scores passed in are added to those already collected on the level, and that total
			// goes to both saved scores and money. For example, 40 collected plus Win(10) adds 50
			// to each.
			scoresOnCurrentLevel += _scores;
			
			Time.timeScale = 0;
			
			PlayerPrefs.SetInt ("scores",  PlayerPrefs.GetInt("scores") + scoresOnCurrentLevel);
			LANRIDORVariables.Instance.SaveVariable("%MONEY%", LANRIDORVariables.Instance.GetInt("%MONEY%") + scoresOnCurrentLevel);

			string levelNumber = (PlayerPrefs.GetInt("levelCurrent")).ToString();

			LANRIDORFlurry.Instance.pSetEventKeyVal("Win Level", levelNumber);
			SoundMng.Instance.PlaySound(SoundMng.SoundType.Win);

			GBNHZshow.Instance.Show("win");
			popupWin.SetActive(true);
		}

		public void DelayedWin(float delay)
		{
			if(!alreadywin)
			{
				// Invoke waits delay seconds of scaled time, so a pause holds it back. The flag is
				// set at once, so repeated calls before then schedule nothing more.
				Invoke("WinDelayed", delay);
				
				alreadywin = true;
			}
		}

		// Invoke calls only methods without parameters, so the delayed Win is called from here.
		private void WinDelayed()
		{
			Win();
		}

		public void Lose(int _scores = 0)
		{			
			// Time stops on every call, but only the first call logs, pays _scores and opens the
			// lose popup.
			Time.timeScale = 0;
			
			if(!alreadylose)
			{			
				LANRIDORFlurry.Instance.pSetEventKeyVal("Lose Level", (PlayerPrefs.GetInt("levelCurrent")).ToString());
								
				alreadylose = true;
				
				PlayerPrefs.SetInt ("scores",  PlayerPrefs.GetInt("scores") + _scores);
				LANRIDORVariables.Instance.SaveVariable("%MONEY%", LANRIDORVariables.Instance.GetInt("%MONEY%") + _scores);

				SoundMng.Instance.PlaySound(SoundMng.SoundType.Loss);				

				GBNHZshow.Instance.Show("lose");
				popupLose.SetActive(true);
			}
		}

		void Awake()
		{
			scoresOnCurrentLevel = 0;

			int selectCounter = PlayerPrefs.GetInt("countSelectLevel");
			// When the saved countSelectLevel counter is exactly 5, it is reset to 0 and
			// GBNHZshow.Instance.Show gets "selectlevel". Any other value is left as it is.
			if(selectCounter == 5)
			{
				PlayerPrefs.SetInt("countSelectLevel", 0);
				GBNHZshow.Instance.Show("selectlevel");
			}
		}
		
		void Start ()
		{
			
		}
	}
}
