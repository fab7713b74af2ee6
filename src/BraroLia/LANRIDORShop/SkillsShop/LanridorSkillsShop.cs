/*
 * Shows one character page at a time, together with that character's skill slots. Start uses
 * "%CURRENT_CHARACTER%" as the opening page, binds a character slot to each balance character and
 * trims pagesTotal to the character count. Show activates only the current page's character slot
 * and fills skillSlots from that character's skills, shifted by skillIdOffset. Paging onto an
 * owned character saves it as current, and each BUY event redraws the page.
 */
using BraroLia;
using BraroLia.LanridorShop;
using BraroLia.LanridorShop.SkillsShop;
using BraroLia.Localization;
using UnityEngine;

namespace BraroLia.LANRIDORShop.SkillsShop
{
	public class LanridorSkillsShop : MonoBehaviour
	{
		public GameObject buttonPrev, buttonNext;
		public int pageIndex;
		public int skillIdOffset;
		public LanridorSkillSlot[] skillSlots;
		public LanridorCharacterSlot[] characterSlots;
		public int pagesTotal = 4;
		
		public string varCurrentCharacter = "%CURRENT_CHARACTER%";
		private string varPageIndex = "skillsShopPageIndex";

		void Start ()
		{
			BraroLia.Localization.LANRIDORVariables.Instance.LoadVariable (varCurrentCharacter);

			if (!BraroLia.Localization.LANRIDORVariables.Instance.HasVariable (varCurrentCharacter)) {
				BraroLia.Localization.LANRIDORVariables.Instance.SaveVariable (varCurrentCharacter, 0f);
			}

			// The saved character is not clamped, so an index at or past pagesTotal matches no
			// page and every character slot is hidden.
			pageIndex = BraroLia.Localization.LANRIDORVariables.Instance.GetInt (varCurrentCharacter);
			// This loop uses the Inspector pagesTotal, which must not exceed
			// characterSlots.Length; slots beyond the character count are hidden.
			for (int i = 0; i < pagesTotal; i++) {
				if (i < LanridorShopBalance.Instance.characters.Count) {
					characterSlots [i].SetCharacterBalance (LanridorShopBalance.Instance.characters [i]);
				} else {
					characterSlots [i].gameObject.SetActive (false);
				}
			}
			// Pages end at the last character in the balance.
			pagesTotal = Mathf.Min (pagesTotal, LanridorShopBalance.Instance.characters.Count);
			Show ();
		}

		public void Show ()
		{
			buttonPrev.SetActive (pageIndex > 0);
			buttonNext.SetActive (pageIndex < pagesTotal - 1);
			for (int i = 0; i < pagesTotal; i++) {
				if (i == pageIndex) {
					characterSlots [i].Show ();
					// Only an owned character becomes the current one, so browsing an unowned page
					// keeps the earlier choice saved.
					if (characterSlots [i].isBought) {
						BraroLia.Localization.LANRIDORVariables.Instance.SaveVariable (varCurrentCharacter, i);
					}
					characterSlots [i].gameObject.SetActive (true);
					for (int j = 0; j < skillSlots.Length; j++) {
						// Page i reads characters[i]; Start keeps pages within the balance.
						var list = LanridorShopBalance.Instance.characters [i].skills;
						// skillIdOffset shifts which skills the fixed slots show. For example,
						// offset 3 with 3 slots shows skills 3 to 5, and slots past the end of the
						// list are hidden.
						if (j + skillIdOffset < list.Count) {
							skillSlots [j].gameObject.SetActive (true);
							// CharacterBalance builds every character's skills in the order of
							// LanridorShopBalance.skills, so this index also picks the matching
							// costs and icon in LanridorSkillSlot.
							skillSlots [j].ShowSkill (list [j + skillIdOffset], j + skillIdOffset, characterSlots [i].isBought);
						} else {
							skillSlots [j].gameObject.SetActive (false);
						}
					}
				} else {
					characterSlots [i].gameObject.SetActive (false);
				}
			}

		}

		void OnEnable ()
		{
			// Listening only while enabled keeps a hidden shop from redrawing on BUY. If
			// LanridorEventManager has no Instance yet, the subscription is skipped.
			LanridorEventManager.AddEventListener (LanridorEvent.BUY, Show);

		}

		void OnDisable ()
		{
			LanridorEventManager.RemoveEventListener (LanridorEvent.BUY, Show);

		}

		public void PrevPage ()
		{
			SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);
			pageIndex = Mathf.Clamp (pageIndex - 1, 0, pagesTotal - 1);
			Show ();
		}

		public void NextPage ()
		{
			SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);
			pageIndex = Mathf.Clamp (pageIndex + 1, 0, pagesTotal - 1);
			Show ();
		}

		public void BTN_SetSkillOffset (int amount)
		{
			skillIdOffset = amount;
			Show ();
		}


		void  Update ()
		{
		}
	}
}
