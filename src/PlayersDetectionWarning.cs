/*
 * Counts the objects tagged Detector that overlap this trigger, adding one on enter and removing
 * one on exit. Each frame it shows the warning text while the count is above zero.
 */
using UnityEngine;

public class PlayersDetectionWarning : MonoBehaviour
{
    public int enemiesNearby;

    public GameObject warningText;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Detector"))
        {
            enemiesNearby += 1;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Detector"))
        {
            enemiesNearby -= 1;
        }
    }

    private void Update()
    {
        warningText.SetActive(enemiesNearby > 0);
    }
}
