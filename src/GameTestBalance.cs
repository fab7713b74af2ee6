/*
 * Writes a text summary of the current character into the Text component on the same object. The
 * summary holds the character's localized name, each skill's value at its saved level, and every
 * item whose owned pref is 1. LANRIDORVariables, LanridorShopBalance and LANRIDORLocalization must
 * already be set up when Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using BraroLia.Localization;
using BraroLia.LanridorShop;
using UnityEngine.UI;

public class GameTestBalance : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		Text text = GetComponent<Text> ();
		string str = string.Empty;
		int currentCharacterId = LANRIDORVariables.Instance.GetInt ("%CURRENT_CHARACTER%");
		// The stored current character indexes the characters list directly, so it must be within
		// that list.
		CharacterBalance currentCharacterBalance = LanridorShopBalance.Instance.characters[currentCharacterId];
		List<ItemBalance> currentCharacterItems = LanridorShopBalance.Instance.items;
	
		str += "Character: " + LANRIDORLocalization.Instance.GetText (currentCharacterBalance.name, 0) + "\n";
		str += "Skills:\n";
		foreach (CharacterSkill skill in currentCharacterBalance.skills) {
			// GetSkillValue maps level 0 to baseValue, so a skill that was never upgraded shows
			// its base value.
			str += skill.skillName + ": " + LanridorShopBalance.Instance.GetSkillValue (skill.skillName, skill.currentLevel) + "\n";
		}
		
		str += "Items:\n";
		foreach (ItemBalance item in currentCharacterItems) {
			if(PlayerPrefs.GetInt(item.varHasItem) == 1)
			{
				str += item.name + ": " + (item.melee == 1 ? "MELEE" :"DISTANCE " + item.distance) + "\n";
			}
		}
		text.text = str;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
