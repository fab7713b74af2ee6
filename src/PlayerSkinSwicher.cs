using BraroLia.Localization;
using UnityEngine;

public class PlayerSkinSwicher : MonoBehaviour {

    [SerializeField]
    private GameObject[] skins;
	// Use this for initialization
	void Start () {

        var controller = (LANRIDORVariables)LANRIDORVariables.Instance;
        var intLanridorVariables = (int)controller.GetVariable("%CURRENT_CHARACTER%");
        SwichSkin(intLanridorVariables);

    }

	/// <summary>
	/// Shows only the skin at the character index; an out-of-range id hides all of them.
	/// </summary>
	private void SwichSkin(int _id)
    {
        for (int i = 0; i < skins.Length; i++)
        {
            if(i == _id)
            {
                skins[i].SetActive(true);
            }
            else
            {
                skins[i].SetActive(false);
            }
        }
    }


	// Update is called once per frame
	void Update () {
		
	}
}
