/*
 * Sonar detection. On Start it scales the detection radius and the on-screen range gradient by the
 * sonar range skill, a percentage, and caches the objects tagged Ship at that moment. Each frame,
 * every cached ship that still exists, is inside the radius on the flat plane and is within a
 * narrow cone ahead is reported. The report goes to the radar, the sonar sound and EnemyMarks.
 */
using UnityEngine;
using BraroLia;
using BraroLia.Localization;
using BraroLia.LanridorShop;

public class RadarTrigger : MonoBehaviour
{
    public Radar radar;

    public float defaultRadius = 250;

    public Transform guiGradient;

    public GameObject[] ships;
    private int i;
    private Vector3 distToEnemy;
    public float maxDot = 0.95f;

    // Use this for initialization
    void Start()
    {
        var currentCharacter = (int)LANRIDORVariables.Instance.GetVariable("%CURRENT_CHARACTER%");

        CharacterBalance characterBalance = LanridorShopBalance.Instance.characters[currentCharacter];
        float sonarMultipler = 1;
        sonarMultipler *= LanridorShopBalance.Instance.GetSkillValue("SKILL_SONARRANGE", characterBalance.skills[7].currentLevel) / 100f;

        defaultRadius *= sonarMultipler;
        guiGradient.localScale *= sonarMultipler;

        ships = GameObject.FindGameObjectsWithTag("Ship");
    }

    private void Update()
    {
        for (i = 0; i < ships.Length; i++)
        {
            if (ships[i])
            {
                distToEnemy = new Vector3(ships[i].transform.position.x - transform.position.x, 0, ships[i].transform.position.z - transform.position.z);
                // Comparing squared lengths avoids a square root. A maxDot of 0.95 allows about 18
                // degrees either side of forward. A ship in the cone is reported again in every
                // frame it stays there.
                if (distToEnemy.sqrMagnitude < defaultRadius * defaultRadius && Vector3.Dot(transform.forward, distToEnemy.normalized) > maxDot)
                {
                    radar.EnemySpoted(ships[i].transform);
                    SonarSound.Instance.PlaySound();
                    EnemyMarks.Instance.NewEnemySpoted(ships[i].transform);
                }
            }
        }
    }

    void ZOnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ship"))
        {
            radar.EnemySpoted(other.transform);
            SonarSound.Instance.PlaySound();
            EnemyMarks.Instance.NewEnemySpoted(other.transform);
        }
    }
}
