/*
 * Shows the progress of two asynchronous loads in a text field while a loading panel covers the
 * screen. OnEnable shows the panel and subscribes to both load events, and OnDisable unsubscribes
 * from them. OnAdsLoad appends a status line and hides the panel. OnLoad handles only the book
 * named by bookId: it reads its characters sheet and appends one line per row.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TestAds : MonoBehaviour
{
    [SerializeField]
    private GameObject loadingPanel;
    [SerializeField]
    private Text charText;

    [SerializeField]
    private string bookId;
    /// <summary>
    /// This is the element type requested from ReadSheet for the characters sheet; OnLoad prints
    /// the name, age and health of each row.
    /// </summary>
    [System.Serializable]
    public class CharInfo
    {
        public string name;
        public int age;
        public float health;
    }

    private bool adsLoaded = false;
    private bool balanceLoaded = false;


    

    void Start()
    {
        // Start runs after the first OnEnable, and this assignment replaces any text already there
        // instead of appending to it.
        charText.text = "Загрузка данных..\n";
    }

    void OnEnable()
    {
        loadingPanel.SetActive(true);
        GBNHZinit.AddOnLoadListener(OnAdsLoad);
        GBNHZ.GBNCloud.GBNCloud.AddOnLoadListener(OnLoad);
    }

    void OnDisable()
    {
        GBNHZinit.RemoveOnLoadListener(OnAdsLoad);
        GBNHZ.GBNCloud.GBNCloud.RemoveOnLoadListener(OnLoad);
    }

    private void OnAdsLoad(bool ok)
    {
        charText.text += ok ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";
        adsLoaded = true;

        loadingPanel.SetActive(false);
    }

    private void OnLoad(string id, bool succsess)
    {
        // Load callbacks for other books are ignored.
        if (id == bookId)
        {
            CharInfo[] infos = GBNHZ.GBNCloud.GBNCloud.ReadSheet<CharInfo>(bookId, "characters");

            // A null sheet is reported as having no data; the success flag only chooses whether
            // the cloud or the file is named as the source.
            if (infos != null)
            { 
                charText.text += succsess ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" : "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";
                for (int i = 0; i < infos.Length; i++)
                {
                    // For a row with name A, age 30 and health 0.5 at index 0, this appends "0 - A
                    // (30)" followed by 0.5 in red.
                    charText.text += i + " - " + infos[i].name + " (" + infos[i].age + ") <color=red>" + infos[i].health + "</color>\n";
                }
            }
            else
            {
                charText.text += succsess ? "Облако доступно\nДанных нет\n" : "<color=red>Облако недоступно</color>\nДанных в файле нет\n";
            }

            balanceLoaded = true;

            // Here the panel is hidden only if the ads callback has already run.
            if (adsLoaded)
            {
                loadingPanel.SetActive(false);
            }
        }
    }

    public void Restart()
    {
        loadingPanel.SetActive(true);
        SceneManager.LoadScene("Menu");
    }

    public void Reward()
    {
        charText.text = "Reward\n";
    }
}
