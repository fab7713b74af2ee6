/*
 * Pages through a character's skin slots, showing slotCountOnScene slots starting at pageIndex. It
 * keeps the selected skin for each character in PlayerPrefs under "SkinId_" plus the character
 * index. Start binds each slot to the current character's skins, hides slots past the skin count,
 * restores or stores the page, and then calls Show. PrevPage and NextPage clamp the page and call
 * Show again. Show and Buy both use pageIndex as a skin index.
 */
#region Using Directives

using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BraroLia.Localization;
using BraroLia.LanridorShop;

#endregion // Using Directives

namespace BraroLia.LANRIDORShop.SkinsShop
{
    public class LanridorSkinsShop : MonoBehaviour
    {
		public int slotCountOnScene = 1;
		public int slotCountTotal = 4;
		public int slideSlotCountToSlide = 1;
		public GameObject buttonPrev;
		public GameObject buttonNext;
        public int pagesTotal;
        public int pageIndex;

		public LanridorSkinSlot [] skins;

		void Start ()
		{
            int characterIndex = LANRIDORVariables.Instance.GetInt("%CURRENT_CHARACTER%");

			// Number of window positions over the slots the character's skins fill, sliding by
			// slideSlotCountToSlide: with 4 slots, 1 shown and step 1, (4 - 1 + 1) / 1 = 4 pages.
			pagesTotal = (Mathf.Min(slotCountTotal, LanridorShopBalance.Instance.characters[characterIndex].skins.Count) - slotCountOnScene + 1) / slideSlotCountToSlide;

            // On the first visit, the inspector's pageIndex is saved as the page. Later visits
            // reopen the last saved skin.
            if (!PlayerPrefs.HasKey("SkinId_" + characterIndex))
            {
                PlayerPrefs.SetInt("SkinId_" + characterIndex, pageIndex);
            }
            else
            {
                pageIndex = PlayerPrefs.GetInt("SkinId_" + characterIndex);
            }

			for (int index = 0; index < slotCountTotal; index++)
			{
				if ( index < LanridorShopBalance.Instance.characters[characterIndex].skins.Count )
				{
					skins[index].SetSkinBalance(LanridorShopBalance.Instance.characters[characterIndex].skins[index]);
				}
				else
				{
					skins[index].gameObject.SetActive(false);
				}
			}
			Show();
		}

		public void Show()
		{
			buttonPrev.SetActive(pageIndex > 0);
            buttonNext.SetActive(pageIndex < pagesTotal - 1);

			for (int index = 0; index < slotCountTotal; index++)
			{
				// pageIndex is treated as a slot index here. With pageIndex 2 and slotCountOnScene
				// 1, only slot 2 stays active.
				skins[index].gameObject.SetActive(index >= pageIndex && index < pageIndex + slotCountOnScene);
			}

            int characterIndex = LANRIDORVariables.Instance.GetInt("%CURRENT_CHARACTER%");
            // Only a bought skin becomes the character's skinId. Browsing to an unbought skin
            // keeps the previous choice saved.
            if (LanridorShopBalance.Instance.characters[characterIndex].skins[pageIndex].isBuying)
            {
                LanridorShopBalance.Instance.characters[characterIndex].skinId = pageIndex;
                PlayerPrefs.SetInt("SkinId_" + characterIndex, pageIndex);
            }
		}

		public void Buy()
		{
			int characterIndex = LANRIDORVariables.Instance.GetInt("%CURRENT_CHARACTER%");
			if (skins[pageIndex].BuySkin())
			{
                LanridorShopBalance.Instance.characters[characterIndex].skinId = pageIndex;
                PlayerPrefs.SetInt("SkinId_" + characterIndex, pageIndex);
                GBNHZ.GBNHZshow.Instance.Show("buyitem");
				// The event value joins the character name with the new skinId, so skin 2 gives
				// "name_skin2".
				LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", LanridorShopBalance.Instance.characters[characterIndex].name + "_skin" + LanridorShopBalance.Instance.characters[characterIndex].skinId);
				SoundMng.Instance.PlaySound(SoundMng.SoundType.Buy);
			}
			else
			{
				SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);
			}
		}

		public void PrevPage()
		{
			SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);

			// Clamping to pagesTotal - 1 keeps pageIndex a valid skin index. With pagesTotal 4, a
			// page of 3 stays at 3.
			pageIndex = Mathf.Clamp(pageIndex - slideSlotCountToSlide, 0, pagesTotal - 1);

			Show();
		}

		public void NextPage()
		{
			SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);
			pageIndex = Mathf.Clamp(pageIndex + slideSlotCountToSlide, 0, pagesTotal - 1);

			Show();
		}

        void Update()
        {
        }
    }
}
