/*
 * Detects the player with a trigger collider that is switched on for only one fixed step in every
 * 75, and turns these samples into enter and leave calls on the parent BotAi. OnTriggerStay
 * records the player during a sample, and FixedUpdate closes the sample and reports a leave when
 * the player was not seen.
 */
using UnityEngine;

public class SphereDetector : MonoBehaviour
{
    private BotAi botAi;

    public enum DetectorType { spot, torpedoAttacks, bombAttacks }
    public DetectorType detectorType;

    #region optimize
    private int colliderFrame;
    private const int maxColliderFrame = 75;
    private Collider collid;
    private Collider otherCollid;
    private bool playerInside;
    private bool playerFoundThisFrame;
    #endregion

    void FixedUpdate()
    {
        colliderFrame++;

        if (colliderFrame % maxColliderFrame == 0)
        {
            collid.enabled = true;
        }
        else if (colliderFrame % maxColliderFrame == 1)
        {
            // The player was inside at an earlier sample but was not seen during this one, so the
            // stored collider is reported as leaving.
            if (!playerFoundThisFrame && playerInside)
            {
                ZOnTriggerExit(otherCollid);
                playerInside = false;
            }
            collid.enabled = false;
            playerFoundThisFrame = false;
        }
    }

	// Use this for initialization
	void Start () {
        botAi = GetComponentInParent<BotAi>();
        collid = GetComponent<Collider>();
        // A random phase spreads detectors over different steps; for example, 40 puts the first
        // sample 35 increments later, at 75.
        colliderFrame = Random.Range(0, maxColliderFrame);
    }
	
	void OnTriggerStay (Collider other) {
        if (other.CompareTag("Player"))
        {
            if (!playerInside)
            {
                ZOnTriggerEnter(other);
                otherCollid = other;
            }
            playerInside = true;
            playerFoundThisFrame = true;

            // A spot detector reports a sighting on every stay call, not only on entry.
            if (detectorType == DetectorType.spot)
            {
                MissionController.Instance.EnemySawPlayer();
            }
        }
	}

    private void ZOnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            botAi.EnemyEnteredDetectionSphere(other.transform, detectorType);
        }
    }

    private void ZOnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            botAi.EnemyLeftDetectionSphere(detectorType);
        }
    }
}
