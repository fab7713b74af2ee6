/*
 * At start, shows only the skin whose index matches %CURRENT_CHARACTER% and hides the rest. An
 * index outside the array hides every skin.
 */
using BraroLia.Localization;
using UnityEngine;

public class PlayerSkinSwicher : MonoBehaviour {

    [SerializeField]
    private GameObject[] skins;
	// Use this for initialization
	void Start () {

        var currentCharacter = (int)LANRIDORVariables.Instance.GetVariable("%CURRENT_CHARACTER%");
        SwichSkin(currentCharacter);

    }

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
