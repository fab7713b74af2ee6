/*
 * Spawns the world prefab on Awake and switches between the main menu and the shop screen.
 * ShowShop sets %MAIN_IS_SHOW%. When that variable is already set, Start skips the menu and opens
 * the top panel and the shop directly.
 */
using BraroLia.Localization;
using UnityEngine;

public class InitWorld : MonoBehaviour {

    public GameObject world;

    public GameObject mainMenu;
    public GameObject panelTop;
    public GameObject shop;
    void Awake()
    {
        if(world)
        {
            Instantiate(world);
        }
    }

    private void Start()
    {
        if (LANRIDORVariables.Instance.GetBool("%MAIN_IS_SHOW%"))
        {
            mainMenu.SetActive(false);
            panelTop.SetActive(true);
            shop.SetActive(true);
        }
    }

    public void ShowShop()
    {
        LANRIDORFlurry.Instance.pSetEventStr("Tap Play Game MM");
        LANRIDORFlurry.Instance.pSetEventStr("Shop");
        LANRIDORVariables.Instance.SetVariable("%MAIN_IS_SHOW%", 1f);
        SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);
        mainMenu.SetActive(false);
        panelTop.SetActive(true);
        shop.SetActive(true);
    }
}
