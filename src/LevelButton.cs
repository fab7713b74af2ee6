/*
 * A level-select button. SetStars draws it as locked when given -1, or as opened with n earned
 * stars. LoadLevel saves the chosen level in PlayerPrefs, counts the selection, sends an analytics
 * event and loads the "Game" scene. levelNumber is one-based.
 */
#region Using Directives


using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#endregion // Using Directives

public class LevelButton : MonoBehaviour
{
    public int levelNumber;
    public Text textLevelNumber;
    public BraroLia.Localization.LANRIDORTextLocalizator title;
    public Sprite spriteButtonOpened;
    public Sprite spriteButtonLocked;
    public Image locker;
    public GameObject needInfo;
    public GameObject buyLevel;
    public GameObject starsBack;
    public GameObject[] starsOpened;
    public GameObject[] starsLocked;

    public bool[] needInfoFlags;
    public bool[] buyLevelFlags;

    public void LoadLevel()
    {
        // Time.timeScale carries over between scene loads, so it is reset to 1 before the game
        // scene loads.
        Time.timeScale = 1;
        PlayerPrefs.SetInt("levelCurrent", levelNumber);
        Debug.Log("<color=yellow><b><i>Уровень " + levelNumber + " загружен</i></b></color>");
        // A missing key reads as 0, so the first selection stores 1.
        int _countSelectLevel = PlayerPrefs.GetInt("countSelectLevel");
        ++_countSelectLevel;
        PlayerPrefs.SetInt("countSelectLevel", _countSelectLevel);
        LANRIDORFlurry.Instance.pSetEventStr("Start Level " + levelNumber);
        //Переход на игровой уровень
        SceneManager.LoadScene("Game"); //Подключение игровой сцены
        SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);
    }

    public void SetStars(int n)
    {
        if (n == -1)
        {
            starsBack.SetActive(false);
            needInfo.SetActive(false);
            buyLevel.SetActive(false);
            // The flag arrays are indexed by levelNumber - 1, so level 1 uses entry 0. Each array
            // needs at least levelNumber entries.
            if (needInfoFlags[levelNumber - 1])
            {
                needInfo.SetActive(true);
            }
            if (buyLevelFlags[levelNumber - 1])
            {
                buyLevel.SetActive(true);
            }
            GetComponent<Image>().sprite = spriteButtonLocked;
            for (int i = 0; i < 3; ++i)
            {
                starsOpened[i].SetActive(false);
                starsLocked[i].SetActive(false);
            }
            GetComponent<Button>().enabled = false;
            textLevelNumber.text = string.Empty;
        }
        else
        {
            locker.GetComponent<Image>().enabled = false;
            needInfo.SetActive(false);
            buyLevel.SetActive(false);
            GetComponent<Image>().sprite = spriteButtonOpened;
            // With n of 2, stars 0 and 1 switch from locked to opened, and opened star 2 is
            // hidden. Locked star 2 keeps whatever state it already had.
            for (int i = 0; i <= n - 1; i++)
            {
                starsLocked[i].SetActive(false);
            }
            for (int i = 0; i < n; i++)
            {
                starsOpened[i].SetActive(true);
            }
            for (int i = n; i < 3; i++)
            {
                starsOpened[i].SetActive(false);
            }

            textLevelNumber.text = levelNumber.ToString();
        }
    }
}
