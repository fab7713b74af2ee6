/*
 * When showTopPanel is off, Awake destroys the scene object named PanelTop and sets PanelMain's
 * RectTransform local position and size delta to zero.
 */
#region Using Directives


using UnityEngine;

#endregion // Using Directives

public class MainMenuView : MonoBehaviour
{
    public bool showTopPanel;

    void Awake()
    {
        if(!showTopPanel)
        {
            Destroy(GameObject.Find("PanelTop"));
            GameObject.Find("PanelMain").GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
            GameObject.Find("PanelMain").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        }
    }    
}
