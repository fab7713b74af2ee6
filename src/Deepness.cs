/*
 * Tracks the player's depth and air each frame and turns them into damage, warnings and gauges.
 * Start reads the character's air-tank skill into oxygenMax and picks a depth limit from
 * allLimits, whose first entry marks the surface. Update damages health below the limit and when
 * air is empty, toggles warnings and ambient audio, and fills the depth and oxygen bars.
 */
using UnityEngine;
using UnityEngine.UI;

public class Deepness : MonoBehaviour
{
	public Transform player;

	public Health health;
	float dpsDeep = 1f;
	float dpsOxygen = 2f;
	public float oxygen;
	public float oxygenMax;
	float oxygenRegen = 10f;
	float oxygenConsumption = 1f;

	[Header("GUI")]
	public Image deepnessBar;
	public Image oxygenBar;
	bool canBreath;
	float offset;
	public float scalerDeepness;
	public Image limitLine;
	public float scalerLimitLine = 1f;

	public Transform[] allLimits;
	public Transform limit;
	float limitY;

	public WarningLamp warningLampDeepness;
	public WarningLamp warningLampOxygen;
	void Start()
	{
		oxygenMax = BraroLia.LanridorShop.LanridorShopBalance.Instance.GetSkillValue("SKILL_AIRTANK", 
			BraroLia.LanridorShop.LanridorShopBalance.Instance.characters[(int)BraroLia.Localization.LANRIDORVariables.Instance.GetVariable("%CURRENT_CHARACTER%")].skills[2].currentLevel);
		oxygen = oxygenMax;
		int maxDepthLevel = BraroLia.LanridorShop.LanridorShopBalance.Instance.GetSkillValue("SKILL_MAXDEPTH", 
			BraroLia.LanridorShop.LanridorShopBalance.Instance.characters[(int)BraroLia.Localization.LANRIDORVariables.Instance.GetVariable("%CURRENT_CHARACTER%")].skills[6].currentLevel);
		// Index 0 is the surface reference, so a skill value of 0 selects allLimits[1]; the array
		// needs at least value + 2 entries.
		limit = allLimits[maxDepthLevel + 1];
		offset = allLimits[0].position.y;
		limitLine.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, (limit.position.y - offset) * scalerDeepness * scalerLimitLine);

		limitY = limit.position.y;
	}

	void Update()
	{
		limitLine.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, (limit.position.y - offset) * scalerDeepness * scalerLimitLine);

		limitY = limit.position.y;
		// With offset 0, the player at y -50 and scalerDeepness -0.01, the fill is 0.5.
		deepnessBar.fillAmount = 1f - (player.position.y - offset) * scalerDeepness;

		if (player.position.y < limitY)
		{
			health.ChangeHealth(-dpsDeep * Time.deltaTime);
			// The lamp's enabled flag records whether the warning is active, so warnings are added
			// and removed once per crossing, not every frame.
			if (!warningLampDeepness.enabled)
			{
				WarningSound.Instance.AddWarning(WarningSound.WarningType.tooDeep);
				warningLampDeepness.enabled = true;
				AmbientSelector.Instance.SetDeepUnderwater(true);
			}
		}
		else
		{
			if (warningLampDeepness.enabled)
			{
				WarningSound.Instance.RemoveWarning(WarningSound.WarningType.tooDeep);
				warningLampDeepness.enabled = false;
				AmbientSelector.Instance.SetDeepUnderwater(false);
			}
		}

		if (player.position.y > allLimits[0].position.y)
		{
			// Above the surface, air refills at 10 per second; below it, air drains at 1 per
			// second before being clamped to 0 to oxygenMax.
			oxygen += oxygenRegen * Time.deltaTime;
			AmbientSelector.Instance.SetUnderwater(false);
		}
		else
		{
			oxygen -= oxygenConsumption * Time.deltaTime;
			AmbientSelector.Instance.SetUnderwater(true);
		}
		oxygen = Mathf.Clamp(oxygen, 0f, oxygenMax);

		// Warns below 20% of the tank, for example under 20 when the maximum is 100.
		if (oxygen < 0.2f * oxygenMax)
		{
			if(!warningLampOxygen.enabled)
			{
				WarningSound.Instance.AddWarning(WarningSound.WarningType.lowAir);
				warningLampOxygen.enabled = true;
			}
		}
		else
		{
			if(warningLampOxygen.enabled)
			{
				WarningSound.Instance.RemoveWarning(WarningSound.WarningType.lowAir);
				warningLampOxygen.enabled = false;
			}
		}
		if (oxygen <= 0f)
		{
			health.ChangeHealth(-dpsOxygen * Time.deltaTime);
		}
		oxygenBar.fillAmount = oxygen / oxygenMax;
	}
}
