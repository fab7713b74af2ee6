/*
 * Builds the shop's balance data from a JSON text asset and ties each entry to saved state.
 * Constructors register %...% variables with LANRIDORVariables for UI text keys. They seed
 * PlayerPrefs keys such as "HAS <name>" only when a key is missing, so saved purchases and levels
 * outlive changes to the data. CharacterSkin and CharacterSkill keep per-character progress under
 * keys built from the character name and the skin or skill name, and Buy and Upgrade write that
 * progress back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BraroLia.LanridorShop
{
	/// <summary>
	/// Plain carrier that LanridorShopBalance fills from one entry of the "items" section before an
	/// ItemBalance is built from it.
	/// </summary>
	[System.Serializable]
	public class ItemBalanceSerialized
	{
		public string name;
		public bool onStart;
		public int cost;
		public int melee;
		public float distance;

	}
	
	/// <summary>
	/// Raw skin entry; isBuying stays an int here, and SkinBalance turns any nonzero value into
	/// true.
	/// </summary>
	[System.Serializable]
	public class ItemSkinSerialized
	{
		public string name;
		public int isBuying;
		public int cost;
	}

	/// <summary>
	/// Item data plus the names it is stored under: varHasItem is a PlayerPrefs key, and the other
	/// var fields are LANRIDORVariables names in %...% form.
	/// </summary>
	[System.Serializable]
	public class ItemBalance
	{
		public string name;
		public bool onStart;
		public int cost;

		public string varHasItem;
		public string varItemCost;

		public int melee;
		public float distance;
		
		public string varItemDistance;
		public string varItemMelee;

		public ItemBalance (ItemBalanceSerialized data)
		{
			this.name = data.name;
			this.onStart = data.onStart;
			this.cost = data.cost;
			this.melee = data.melee;
			this.distance = data.distance;
	
			// The cost is registered under "%<name>_COST%", so an item named AXE gets
			// "%AXE_COST%", which item slots use as their cost text key.
			this.varItemCost = "%" + data.name + "_COST%";
			BraroLia.Localization.LANRIDORVariables.Instance.SetVariable (varItemCost, data.cost);
			
			this.varHasItem = "HAS " + data.name;									
			// Ownership is seeded from onStart only when no key exists, so a bought item stays
			// bought even if its onStart is false.
			if (!PlayerPrefs.HasKey (this.varHasItem)) 
			{
				PlayerPrefs.SetInt (this.varHasItem, data.onStart ? 1 : 0);
			}
		
			this.varItemDistance = "%" + data.name + "_DISTANCE%";
			BraroLia.Localization.LANRIDORVariables.Instance.SetVariable (varItemDistance, data.distance);

			this.varItemMelee = "%" + data.name + "_MELLEE%";
			BraroLia.Localization.LANRIDORVariables.Instance.SetVariable (varItemMelee, data.melee);
			
		}
	}


	[System.Serializable]
	public class SkinBalance
	{
		public string name;
		public bool isBuying;
		public int cost;

		public SkinBalance (ItemSkinSerialized data)
		{
			this.name = data.name;
			this.isBuying = (data.isBuying == 0 ? false : true);
			this.cost = data.cost;
		}
	}
	
	[System.Serializable]
	public class SkillBalance
	{
		public string name;
		public int baseValue;
		public List<int> costs;
		public List<int> values;
		
		/// <summary>
		/// data is the flattened skill entry from ToDictionary and must hold "baseValue", or the
		/// indexer throws KeyNotFoundException. Keys that start with "value" fill values and keys
		/// that start with "cost" fill costs, in the order the dictionary yields them. "baseValue"
		/// does not start with "value", so it is not added to values.
		/// </summary>
		public SkillBalance (string skillName, Dictionary<string, int> data)
		{
			this.name = skillName;
			this.costs = new List<int> ();
			this.values = new List<int> ();
			this.baseValue = data ["baseValue"];
			foreach (var key in data.Keys) {
				if (key.IndexOf ("value") == 0) {
					values.Add (data [key]);
				}
				if (key.IndexOf ("cost") == 0) {
					costs.Add (data [key]);
				}
			}
		}
	}

	/// <summary>
	/// One skin's ownership for one character, kept as a 0/1 pref under
	/// "&lt;character&gt;_&lt;skin&gt;_ISBUYING". The data value only seeds the key; after that the
	/// saved value wins.
	/// </summary>
	[System.Serializable]
	public class CharacterSkin
	{
		public string skinName, characterName;
		public int cost;
		public bool isBuying;

		public string varSkinBuying;

		public CharacterSkin (string _skinName, string _characterName, bool _isBuying, int _cost)
		{
			this.skinName = _skinName;
			this.characterName = _characterName;

			this.cost = _cost;

			this.varSkinBuying = this.characterName + "_" + this.skinName + "_ISBUYING";
			if (!PlayerPrefs.HasKey (this.varSkinBuying)) 
			{
				PlayerPrefs.SetInt (this.varSkinBuying, _isBuying ? 1 : 0);
			}
			this.isBuying = PlayerPrefs.GetInt (this.varSkinBuying) != 0;
		}

		/// <summary>
		/// Marks the skin owned in memory and in PlayerPrefs; it does not touch "%MONEY%".
		/// </summary>
		public void Buy ()
		{
			isBuying = true;
			PlayerPrefs.SetInt (this.varSkinBuying, 1);
			Debug.Log ("SKIN BUYING  -> " + varSkinBuying);
		}
	}


	[System.Serializable]
	public class CharacterSkill
	{
		public string skillName, characterName;
		public int minLevel, maxLevel, currentLevel;

		public string varSkillLevel;

		/// <summary>
		/// The saved level is clamped into minLevel..maxLevel when loaded, but the clamped value is
		/// not written back. For example, a saved 12 with max 10 reads as 10.
		/// </summary>
		public CharacterSkill (string skillName, string characterName, int minLevel, int maxLevel)
		{
			this.skillName = skillName;
			this.characterName = characterName;

			this.minLevel = minLevel;
			this.maxLevel = maxLevel;

			this.varSkillLevel = this.characterName + "_" + this.skillName + "_LEVEL";
			if (!PlayerPrefs.HasKey (this.varSkillLevel)) {
				PlayerPrefs.SetInt (this.varSkillLevel, this.minLevel);
			}
			this.currentLevel = Mathf.Clamp (PlayerPrefs.GetInt (this.varSkillLevel), this.minLevel, this.maxLevel);
		}

		public void Upgrade ()
		{
			// At maxLevel the clamp leaves the level unchanged, but the pref write and the
			// LANRIDORFlurry "Upgrade" event still happen.
			currentLevel = Mathf.Clamp (this.currentLevel + 1, this.minLevel, this.maxLevel);
			PlayerPrefs.SetInt (varSkillLevel, currentLevel);

			LANRIDORFlurry.Instance.pSetEventNameKeyVal("Upgrade", this.characterName + "_" + this.skillName, this.currentLevel.ToString());
		}

	}

	[System.Serializable]
	public class CharacterBalance
	{
		public string name;
		public bool onStart;
		public int cost;
		public int skinId;
		public string varHasCharacter;
		public List<CharacterSkill> skills;
		public List<CharacterSkin> skins;
		/// <summary>
		/// This cost variable is shared by every character. LanridorCharacterSlot.Show overwrites
		/// it with the cost of the character being shown.
		/// </summary>
		public string varCost = "%CHARACTER_COST%";

		/// <summary>
		/// data needs "onStart", "cost" and "skinId". LanridorShopBalance skills and skins must
		/// already be filled in, since each character gets one entry per global skill and skin.
		/// </summary>
		public CharacterBalance (string characterName, Dictionary<string, int> data)
		{
			this.skills = new List<CharacterSkill> ();
			this.skins = new List<CharacterSkin> ();
			this.name = characterName;
			this.onStart = (data ["onStart"] == 0 ? false : true);
			this.cost = data ["cost"];
			this.skinId = data ["skinId"];

			this.varHasCharacter = "HAS " + this.name;
			if (!PlayerPrefs.HasKey (this.varHasCharacter)) 
			{
				PlayerPrefs.SetInt (this.varHasCharacter, this.onStart ? 1 : 0);
			}


			// Each skill gets levels 0..10 unless the character data has "<skill>_MIN" or
			// "<skill>_MAX". For example, "speed_MAX": 5 caps that skill at 5 for this character
			// only.
			foreach (SkillBalance skill in LanridorShopBalance.Instance.skills) {
				int minLevel = 0, maxLevel = 10;
				if (data.ContainsKey (skill.name + "_MIN")) {
					minLevel = data [skill.name + "_MIN"];
				}
				if (data.ContainsKey (skill.name + "_MAX")) {
					maxLevel = data [skill.name + "_MAX"];
				}
				this.skills.Add (new CharacterSkill (skill.name, this.name, minLevel, maxLevel));
			}


			// Every character gets its own entry for every skin, seeded from that skin's isBuying
			// default.
			foreach (SkinBalance skin in LanridorShopBalance.Instance.skins) {
				this.skins.Add (new CharacterSkin (skin.name, this.name, skin.isBuying, skin.cost));
			}
		}
	}

	/// <summary>
	/// Persistent shop balance, built on wake from Resources/balance.json. Every section is an
	/// object keyed by name. Skills and skins are read first, since each character takes one entry
	/// per skill and skin, then characters, then items. The first instance survives scene loads,
	/// and later copies destroy themselves.
	/// </summary>
	public class LanridorShopBalance : MonoBehaviour
	{
		public static LanridorShopBalance Instance{ get; private set;}

		public List<ItemBalance> items = new List<ItemBalance> ();
		public List<SkillBalance> skills = new List<SkillBalance> ();
		public List<SkinBalance> skins = new List<SkinBalance> ();
		public List<CharacterBalance> characters = new List<CharacterBalance> ();

		void Awake ()
		{
			// The first instance becomes Instance. A duplicate is destroyed before parsing
			// anything, so the lists are filled once per run.
			if (Instance == null) {
				Instance = this;
				DontDestroyOnLoad (gameObject);
				// Resources.Load returns null when no TextAsset named "balance" exists, and
				// reading .text then throws.
				JSONObject balance = new JSONObject (Resources.Load<TextAsset> ("balance").text);

				JSONObject section = balance.GetField ("skills");
				foreach (string name in section.keys) {
					skills.Add (new SkillBalance (name, ToDictionary (section.GetField (name))));
				}

				section = balance.GetField ("skins");
				foreach (string name in section.keys) {
					Dictionary<string, int> data = ToDictionary (section.GetField (name));
					ItemSkinSerialized skin = new ItemSkinSerialized ();
					skin.name = name;
					skin.isBuying = data ["isBuying"];
					skin.cost = data ["cost"];
					skins.Add (new SkinBalance (skin));
				}

				section = balance.GetField ("characters");
				foreach (string name in section.keys) {
					Dictionary<string, int> data = ToDictionary (section.GetField (name));
					// The skin chosen in the skins shop, saved as "SkinId_<index>", replaces the default.
					data ["skinId"] = PlayerPrefs.GetInt ("SkinId_" + characters.Count, data ["skinId"]);
					// characters.Count before the Add is this character's index, so "SkinId_0"
					// belongs to the first character in the JSON. Reordering that section changes
					// which saved skin each character gets.
					characters.Add (new CharacterBalance (name, data));
				}

				section = balance.GetField ("items");
				foreach (string name in section.keys) {
					Dictionary<string, int> data = ToDictionary (section.GetField (name));
					ItemBalanceSerialized item = new ItemBalanceSerialized ();
					item.name = name;
					item.onStart = data ["onStart"] != 0;
					item.cost = data ["cost"];
					item.melee = data ["melee"];
					item.distance = data ["distance"];
					items.Add (new ItemBalance (item));
				}
			} else {
				Destroy (gameObject);
			}
		}

		/// <summary>
		/// A number keeps its key. An array becomes one entry per element, its index appended to the
		/// key, so "values": [110, 120] gives "values0" and "values1", which SkillBalance takes in
		/// order by their "value" prefix.
		/// </summary>
		private static Dictionary<string, int> ToDictionary (JSONObject data)
		{
			Dictionary<string, int> result = new Dictionary<string, int> ();
			foreach (string key in data.keys) {
				JSONObject field = data.GetField (key);
				if (field.type == JSONObject.Type.ARRAY) {
					for (int i = 0; i < field.Count; i++) {
						// Dictionary.Add throws on a duplicate key, for example a plain "values0"
						// key next to a "values" array.
						result.Add (key + i, (int)field [i].i);
					}
				} else {
					result.Add (key, (int)field.i);
				}
			}
			return result;
		}

		/// <summary>
		/// Level 0 gives baseValue and level n gives values[n - 1]. An unknown skill name throws.
		/// </summary>
		public int GetSkillValue (string skillName, int level)
		{
			SkillBalance skill = skills.Find (s => s.name == skillName);
			return level == 0 ? skill.baseValue : skill.values [level - 1];
		}
	}
}
