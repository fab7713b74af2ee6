/*
 * Draws the linked Health as a row of bar images and raises or clears the low-health warning. It
 * reads max health from the current character's structure skill and splits it evenly across the
 * bar pieces. It redraws only in frames where the health value differs from the last one drawn.
 */
using BraroLia;
using BraroLia.LanridorShop;
using BraroLia.Localization;
using UnityEngine;
using UnityEngine.UI;

public class HpBarManager : MonoBehaviour
{
    public Image[] barPieces;

    public WarningLamp warningLamp;

    public Health health;



    private int i;

    private float healthPerBar;

    private float lastHealth = -95;

    private float maxHealth = 100;

    private void VisualizeBars()
    {
        // Example with 4 bars of 25 each and health 60: bars 0 and 1 are full, bar 2 gets 60 % 25
        // / 25 = 0.4, and bar 3 is empty. A value sitting exactly on a bar's lower edge leaves
        // that bar empty.
        for (i = 0; i < barPieces.Length; i++)
        {
            if (lastHealth < healthPerBar * (i + 1))
            {
                if (lastHealth > healthPerBar * i)
                {
                    barPieces[i].fillAmount = ((lastHealth % healthPerBar) / healthPerBar);
                }
                else
                {
                    barPieces[i].fillAmount = 0;
                }
            }
            else
            {
                barPieces[i].fillAmount = 1;
            }
        }
    }

    void CheckIfNeedWarning()
    {
        // The warning is on while health is inside the first bar, that is, below healthPerBar.
        if (lastHealth < healthPerBar)
        {
            WarningSound.Instance.AddWarning(WarningSound.WarningType.lowHp);
            warningLamp.enabled = true;
        }
        else
        {
            WarningSound.Instance.RemoveWarning(WarningSound.WarningType.lowHp);
            warningLamp.enabled = false;
        }
    }

    // Use this for initialization
    void Start()
    {
        var currentCharacter = (int)LANRIDORVariables.Instance.GetVariable("%CURRENT_CHARACTER%");

        CharacterBalance characterBalance = LanridorShopBalance.Instance.characters[currentCharacter];
        maxHealth = LanridorShopBalance.Instance.GetSkillValue("SKILL_STRUCTURE", characterBalance.skills[0].currentLevel);

        healthPerBar = maxHealth / barPieces.Length;
    }

    // Update is called once per frame
    void Update()
    {
        if (lastHealth != health.health)
        {
            lastHealth = health.health;
            VisualizeBars();
            CheckIfNeedWarning();
        }
    }
}
