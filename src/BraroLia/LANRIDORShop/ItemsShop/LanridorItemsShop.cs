/*
 * Pages a fixed array of item slots as a sliding window. Start binds each slot to the balance item
 * at the same index, hides slots that have no item and restores the saved page. Show leaves only
 * slots pageIndex through pageIndex + slotCountOnScene - 1 active. PrevPage and NextPage move the
 * window by slideSlotCountToSlide and clamp it to the page range.
 */
using BraroLia.LanridorShop;
using UnityEngine;

namespace BraroLia.LANRIDORShop.ItemsShop
{
	public class LanridorItemsShop : MonoBehaviour
	{
		public GameObject buttonPrev, buttonNext;
		public int pagesTotal;
		public int pageIndex;


		public LanridorItemSlot[] items;
		public int slotCountOnScene = 3;
		public int slotCountTotal = 6;
		public int slideSlotCountToSlide = 1;
		void Start ()
		{
			// This is the number of window positions over the slots the balance fills. For example,
			// (6 - 3 + 1) / 1 = 4, so pageIndex runs 0..3.
			pagesTotal = (Mathf.Min (slotCountTotal, LanridorShopBalance.Instance.items.Count) - slotCountOnScene + 1) / slideSlotCountToSlide;
			// With no saved page, the Inspector pageIndex is stored. Otherwise the stored page is
			// clamped into the current page range.
			if (!PlayerPrefs.HasKey ("itemsShopPageIndex")) {
				PlayerPrefs.SetInt ("itemsShopPageIndex", pageIndex);
			} else {
				pageIndex = Mathf.Clamp (PlayerPrefs.GetInt ("itemsShopPageIndex"), 0, pagesTotal - 1);
			}

			for (int i = 0; i < slotCountTotal; i++) {
				if (i < LanridorShopBalance.Instance.items.Count) {
					items [i].SetItemBalance (LanridorShopBalance.Instance.items [i]);
				} else {
					items [i].gameObject.SetActive (false);
				}
			}
			Show ();
		}



		public void Show ()
		{
			buttonPrev.SetActive (pageIndex > 0);
			buttonNext.SetActive (pageIndex < pagesTotal - 1);
			for (int i = 0; i < slotCountTotal; i++) {
				// pageIndex is used directly as the first visible slot. For example, with
				// slotCountOnScene 3 and pageIndex 2, slots 2, 3 and 4 are shown.
				items [i].gameObject.SetActive ((i >= pageIndex) && (i < (pageIndex + slotCountOnScene)));
			}
		}

		public void PrevPage ()
		{
			pageIndex = Mathf.Clamp (pageIndex - slideSlotCountToSlide, 0, pagesTotal - 1);
			Show ();
		}

		public void NextPage ()
		{
			pageIndex = Mathf.Clamp (pageIndex + slideSlotCountToSlide, 0, pagesTotal - 1);
			Show ();
		}

	
		void  Update ()
		{
		}
	}
}
