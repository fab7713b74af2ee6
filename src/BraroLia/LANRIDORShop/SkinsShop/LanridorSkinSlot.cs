/*
 * Runs one shop slot for a character skin. SetSkinBalance binds a CharacterSkin, points the title
 * and cost localizers at its name and price, and reads its bought flag from PlayerPrefs. BuySkin
 * then spends money and records the purchase. SetSkinBalance must run first, because BuySkin reads
 * the bound skin.
 */
#region Using Directives


using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BraroLia.Localization;
using BraroLia.LanridorShop;

#endregion // Using Directives

namespace BraroLia.LANRIDORShop.SkinsShop
{
    public class LanridorSkinSlot : MonoBehaviour
    {
        public LANRIDORTextLocalizator titleText;
        public LANRIDORTextLocalizator costText;

        public GameObject buttonBuyItem;

        CharacterSkin skin;

        public string characterName;

        bool isBought = false;

        public void SetSkinBalance(CharacterSkin characterSkin)
        {
            skin = characterSkin;
            titleText.textKey = skin.skinName;
            costText.textKey = skin.cost.ToString();
            // Any nonzero stored value counts as bought, not just 1. A missing key reads as 0, so
            // the skin starts unbought.
            isBought = !(PlayerPrefs.GetInt(skin.varSkinBuying) == 0);

            buttonBuyItem.SetActive(!isBought);
        }

        public bool BuySkin()
        {
            if (!isBought)
            {
                int money = LANRIDORVariables.Instance.GetInt("%MONEY%");
                if (money >= skin.cost)
                {
                    // The money is taken and the PlayerPrefs flag is saved before the slot and the
                    // skin are marked bought. An already bought slot returns false without firing
                    // NO_MONEY.
                    LANRIDORVariables.Instance.SaveVariable("%MONEY%", money - skin.cost);
                    PlayerPrefs.SetInt(skin.varSkinBuying, 1);
                    isBought = true;
                    skin.isBuying = true;
                    buttonBuyItem.SetActive(!isBought);
                    return true;
                }
                else
                {
                    LanridorEventManager.TriggerEvent(LanridorEvent.NO_MONEY);
                }
                return false;
            }
            return false;
        }
    }
}
