/*
 * Shows one item in the items shop. SetItemBalance binds an ItemBalance to the title, cost and
 * description text keys and reads the owned flag from PlayerPrefs. BuyItem spends "%MONEY%", saves
 * the flag and hides the buy button once the item is owned.
 */
using BraroLia.LanridorShop;
using BraroLia.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace BraroLia.LANRIDORShop.ItemsShop
{
	public class LanridorItemSlot : MonoBehaviour
	{
		public LANRIDORTextLocalizator titleText;
		public LANRIDORTextLocalizator costText;
		public LANRIDORTextLocalizator descriptionText;
		public GameObject buttonBuyItem;

		private ItemBalance item;
		private bool isBought;

		void Start ()
		{
		}

		void  Update ()
		{
		}

		public void SetItemBalance (ItemBalance itemBalance)
		{
			item = itemBalance;
			titleText.textKey = item.name;
			costText.textKey = item.varItemCost;
			// Any melee value other than 1 counts as ranged; the key then joins "DISTANCE+" with
			// the item's distance variable name.
			descriptionText.textKey = item.melee != 1 ? "DISTANCE+" + item.varItemDistance : "MELEE";
			isBought = PlayerPrefs.GetInt (item.varHasItem) == 0 ? false : true;
			buttonBuyItem.SetActive (!isBought);
		}

		public void BuyItem ()
		{
			if (!isBought) 
			{
				int currentGameMoney = BraroLia.Localization.LANRIDORVariables.Instance.GetInt ("%MONEY%");
				if (currentGameMoney >= item.cost) 
				{
					BraroLia.Localization.LANRIDORVariables.Instance.SaveVariable ("%MONEY%", currentGameMoney - item.cost);
					PlayerPrefs.SetInt (item.varHasItem, 1);
					isBought = true;
					buttonBuyItem.SetActive (!isBought);

				} else 
				{
					// Without enough money nothing is spent or saved; only NO_MONEY is raised for
					// listeners.
					LanridorEventManager.TriggerEvent(LanridorEvent.NO_MONEY);
				}
			}
		}
	}
}
