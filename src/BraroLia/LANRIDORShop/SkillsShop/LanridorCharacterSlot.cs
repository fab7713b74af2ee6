/*
 * Shows one character in the skills shop. SetCharacterBalance binds a CharacterBalance and reads
 * whether it is owned. Show writes this character's cost into the shared "%CHARACTER_COST%"
 * variable that the cost text displays. BuyCharacter charges "%MONEY%", saves ownership and raises
 * BUY. The portrait comes from skins[character.skinId] whenever the slot starts or is enabled
 * after a character has been bound.
 */
using UnityEngine;
using UnityEngine.UI;

using BraroLia.Localization;
using BraroLia.LanridorShop;
using GBNHZ;

namespace BraroLia.LanridorShop.SkillsShop
{
	public class LanridorCharacterSlot : MonoBehaviour
	{
		public LANRIDORTextLocalizator titleText;
		public LANRIDORTextLocalizator costText;
		public GameObject buttonBuyItem;
		public Image image;
		public Sprite[] skins;
		private CharacterBalance character;
		public bool isBought { get; private set;}
		
		void Start ()
		{

			// skinId indexes the sprite array directly, so it must be below skins.Length.
			if (character != null && image) {
				image.sprite = skins [character.skinId];
			}
		}

		void OnEnable ()
		{
			// LanridorSkillsShop.Show toggles this slot's active state, so the portrait is set
			// again each time the slot is shown.
			if (character != null && image) 
			{
				image.sprite = skins [character.skinId];
			}
		}
		
		void  Update ()
		{
		}

		internal void SetCharacterBalance (CharacterBalance characterBalance)
		{
			character = characterBalance;
			titleText.textKey = character.name;
			costText.textKey = character.varCost;
			
			isBought = PlayerPrefs.GetInt (character.varHasCharacter) == 0 ? false : true;
			buttonBuyItem.SetActive (!isBought);
		}

		public void BuyCharacter ()
		{
			if (!isBought) 
			{
				int currentGameMoney = BraroLia.Localization.LANRIDORVariables.Instance.GetInt ("%MONEY%");

				if (currentGameMoney >= character.cost) 
				{
					BraroLia.Localization.LANRIDORVariables.Instance.SaveVariable ("%MONEY%", currentGameMoney - character.cost);
					SoundMng.Instance.PlaySound(SoundMng.SoundType.Buy);
					PlayerPrefs.SetInt (character.varHasCharacter, 1);

					LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", character.name);
					GBNHZshow.Instance.Show("buyitem");
					isBought = true;
					buttonBuyItem.SetActive (!isBought);
					// BUY is raised after isBought is set, so LanridorSkillsShop.Show, which
					// listens for it, already sees the character as owned and can unlock its
					// upgrades.
					LanridorEventManager.TriggerEvent (LanridorEvent.BUY);
				} else {
					SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);
					LanridorEventManager.TriggerEvent (LanridorEvent.NO_MONEY);			
				}
			}
		}

		public void Show ()
		{
			BraroLia.Localization.LANRIDORVariables.Instance.SetVariable (character.varCost, character.cost);

		}
	}
}
