/*
 * Player health. The maximum comes from the current character's structure skill and the
 * regeneration rate from the repair skill. Max health is split into four equal bars, and
 * regeneration refills only up to the top of the highest bar not yet lost. Damage also shakes the
 * camera, and health below zero makes GameManager lose.
 */
using BraroLia;
using BraroLia.LanridorShop;
using BraroLia.Localization;
using UnityEngine;

public class HealthPlayer : Health
{
    private int maxPossibleBar;

    private float[] barsValues;

    private CameraController cameraController;

    private int barsAmount = 4;

    public float regenerationRate = 1f;

    private void Start()
    {
        var currentCharacter = (int)LANRIDORVariables.Instance.GetVariable("%CURRENT_CHARACTER%");

        CharacterBalance characterBalance = LanridorShopBalance.Instance.characters[currentCharacter];
        maxHealth = LanridorShopBalance.Instance.GetSkillValue("SKILL_STRUCTURE", characterBalance.skills[0].currentLevel);
        health = maxHealth;
        // The repair skill value is a percentage, so a value of 50 halves the base rate.
        regenerationRate *= LanridorShopBalance.Instance.GetSkillValue("SKILL_REPAIR", characterBalance.skills[1].currentLevel) / 100f;

        maxPossibleBar = barsAmount - 1;
        barsValues = new float[barsAmount];
        for (int i = 0; i < barsValues.Length; i++)
        {
            // Each entry is the upper edge of one bar. With maxHealth 200 the entries are 50, 100,
            // 150 and 200.
            barsValues[i] = (i + 1) * (maxHealth / barsValues.Length);
        }

        cameraController = FindObjectOfType<CameraController>();
    }

    /// <summary>
    /// Overrides the base method, so every hit, also through a Health reference, shakes the
    /// camera.
    /// </summary>
    public override void ChangeHealth(float amount)
    {
        base.ChangeHealth(amount);
        if (amount < 0)
        {
            cameraController.Shake(0.7f);
        }
    }

    private void Update()
    {
        // A bar is lost for good once health drops below its lower edge. With health 140, the cap
        // falls from 200 to 150, so regeneration stops at 150. The cap moves down one bar per
        // frame.
        if (maxPossibleBar > 0 && health < barsValues[maxPossibleBar - 1])
        {
            maxPossibleBar--;
        }

        if (health < barsValues[maxPossibleBar])
        {
            ChangeHealth(regenerationRate * Time.deltaTime);
        }

        if (health < 0)
        {
            FindObjectOfType<GameManager>().Lose(0);
        }
    }
}
