/*
 * Shows one skill of one character in the skills shop. ShowSkill binds a CharacterSkill and the
 * global SkillBalance at the same index. UpdateLevels sets the buy button, the next-level cost and
 * one indicator sprite per level. Upgrade charges "%MONEY%" the cost of the next level, raises the
 * skill level and raises BUY so the shop redraws.
 */
using BraroLia.LanridorShop;
using BraroLia.Localization;
using UnityEngine;
using UnityEngine.UI;
using GBNHZ;

public class LanridorSkillSlot : MonoBehaviour
{
	public Sprite activeLevel, availableLevel, disabledLevel;
	public Image skillIcon;
	public Image[] levelIndicators;
	public LANRIDORTextLocalizator descriptionText;
	public LANRIDORTextLocalizator costText;
	public GameObject buyButton, costObject;

	private CharacterSkill skill;
	private SkillBalance balance;
	private string varCost;
	private string varDescription;
	private bool upgradeable;

	void Start ()
	{
	}

	void  Update ()
	{
	}

	public void ShowSkill (CharacterSkill characterSkill, int index, bool canUpgrade)
	{
		skillIcon.sprite = LanridorSkillsIcons.Instance.icons [index];
		upgradeable = canUpgrade;
		skill = characterSkill;
		balance = LanridorShopBalance.Instance.skills [index];
		// The cost variable is per slot index, for example "%SKILL_COST_2%", so every character
		// showing that skill index writes to the same variable.
		varCost = "%SKILL_COST_" + index + "%";
		varDescription = skill.skillName;
		descriptionText.textKey = varDescription;

		UpdateLevels();
	}

	private void UpdateLevels ()
	{
		// Buying needs both room above the current level and an owned character; for an unowned
		// character the cost is still set but hidden.
		buyButton.SetActive (skill.currentLevel < skill.maxLevel && upgradeable);
		costObject.SetActive (skill.currentLevel < skill.maxLevel && upgradeable);
		if (skill.currentLevel < skill.maxLevel) {
			// costs[currentLevel] is the price of going from currentLevel to currentLevel + 1, so
			// costs needs at least maxLevel entries.
			LANRIDORVariables.Instance.SetVariable (varCost, balance.costs [skill.currentLevel]);
			costText.textKey = varCost;
		}
		// Indicators below the current level show as active, those below maxLevel as available,
		// and the rest as disabled. For example, level 2 of max 4 with 6 indicators gives 2
		// active, 2 available and 2 disabled.
		for (int i = 0; i < levelIndicators.Length; i++) {
			if (i < skill.currentLevel) {
				levelIndicators [i].sprite = activeLevel;
			} else if (i < skill.maxLevel) {
				levelIndicators [i].sprite = availableLevel;
			} else {
				levelIndicators [i].sprite = disabledLevel;
			}

		}
	}

	public void Upgrade ()
	{
		if (skill.currentLevel < skill.maxLevel) 
		{
			int gameMoney = BraroLia.Localization.LANRIDORVariables.Instance.GetInt ("%MONEY%");
			int costNextLevel = balance.costs [skill.currentLevel];
			if (gameMoney >= costNextLevel) 
			{
				SoundMng.Instance.PlaySound(SoundMng.SoundType.Buy);
				BraroLia.Localization.LANRIDORVariables.Instance.SaveVariable ("%MONEY%", gameMoney - costNextLevel);
				skill.Upgrade ();
				BraroLia.LanridorEventManager.TriggerEvent(BraroLia.LanridorEvent.BUY);
				GBNHZshow.Instance.Show("upgrade");
			} else 
			{
				SoundMng.Instance.PlaySound(SoundMng.SoundType.PressKey);
				BraroLia.LanridorEventManager.TriggerEvent(BraroLia.LanridorEvent.NO_MONEY);
			}
		}
		// Runs whether or not the purchase happened, so the buttons and indicators always match
		// the stored level.
		UpdateLevels ();
	}
}
