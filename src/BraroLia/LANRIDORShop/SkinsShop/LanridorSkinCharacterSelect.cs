/*
 * Select opens the skins shop of the current character. It activates only the entry of shops at
 * the "%CURRENT_CHARACTER%" index, hides the rest, then shows this object. An index outside the
 * array leaves every shop hidden.
 */
using UnityEngine;

namespace BraroLia.LANRIDORShop.SkinsShop
{
	public class LanridorSkinCharacterSelect : MonoBehaviour
	{
		public LanridorSkinsShop[] shops;

		// Use this for initialization
		void Start ()
		{
		
		}
	
		public void Select ()
		{
			int current = BraroLia.Localization.LANRIDORVariables.Instance.GetInt ("%CURRENT_CHARACTER%");
			for (int i = 0; i < shops.Length; i++) {
				if (i == current) {
					shops [i].gameObject.SetActive (true);
				} else {
					shops [i].gameObject.SetActive (false);
				}
			}
			this.gameObject.SetActive (true);
		}
	}
}
