/*
 * Aims the linked torpedo at any Ship-tagged collider that enters this trigger, except the
 * shooter's own object.
 */
using UnityEngine;

public class TorpedeAutoAim : MonoBehaviour {
    public Torpeda torpeda;

	void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ship") && other.gameObject != torpeda.whoShotMe.gameObject)
        {
            torpeda.AimToTheShip(other.transform);
        }
    }
}
