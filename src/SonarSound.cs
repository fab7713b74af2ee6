/*
 * Limits how often the sonar pings. PlaySound plays the clip through Sounds only once the time has
 * passed lastSonar, and then moves lastSonar 5 seconds ahead, so calls inside that window are
 * dropped.
 */
using UnityEngine;

public class SonarSound : MonoBehaviour
{
    private float lastSonar = -10;
    private float sonarCooldown = 5;

    private static SonarSound _instance;

    public static SonarSound Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SonarSound>();
            }
            return _instance;
        }
    }

    public void PlaySound()
    {
        if (Time.time > lastSonar)
        {
            Sounds.Instance.PlaySound(Sounds.Instance.sonar);
            lastSonar = Time.time + sonarCooldown;
        }
    }
}
