/*
 * Moves a torpedo at a constant speed along a stored heading. Each frame it eases its rotation
 * toward a target rotation and pulls its body toward a track point that advances along that
 * heading. Touching Water or Air levels the heading and sets the track just below that object. Any
 * other collider, unless it carries the shooter's HitDetector, takes damage if it has a
 * HitDetector and triggers Explode. TorpedeAutoAim calls AimToTheShip to turn the heading toward a
 * ship.
 */
using UnityEngine;

public class Torpeda : MonoBehaviour {
    public float damage;
    public HitDetector whoShotMe;
    private float speed = 10;

    private Vector3 targetPosition;
    private Vector3 forward;
    private Quaternion targetRotation;

    private float minDistanceToSurface = 1;

    public GameObject[] possibleExplosions;

    public ParticleSystem airParticles;

    void Start()
    {
        SetRotations();

        // Above this height the trail particles get no gravity, which is the same setting applied
        // after touching Water or Air.
        if (transform.position.y > -58 && airParticles)
        {
			ParticleSystem.MainModule main = airParticles.main;
            main.gravityModifierMultiplier = 0;
        }
    }

    void SetRotations()
    {
        targetRotation = transform.rotation;
        forward = transform.forward;
        targetPosition = transform.position;
        // The body starts level, turned only by yaw, and Update slerps it back toward the stored
        // launch rotation.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    void Update()
    {
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 0.4f);

        targetPosition += forward * speed * Time.deltaTime;
        transform.position += transform.forward * speed * Time.deltaTime;

        // The pull toward the track scales with how closely the facing matches the heading, and
        // Vector3.Lerp clamps negative values to no pull; with a delta of 0.02 and a dot of 1, it
        // closes 2% of the gap each frame.
        transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * Vector3.Dot(transform.forward, forward));
    }

    public void AimToTheShip(Transform other)
    {
        // The heading keeps its old length, so the speed along the track is unchanged.
        forward = (other.transform.position - transform.position).normalized * forward.magnitude;
        targetRotation = Quaternion.LookRotation(other.transform.position - transform.position);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Water") || other.CompareTag("Air"))
        {
            targetRotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);

            // Removes the vertical part of the heading and rescales it to the old length; a purely
            // vertical heading becomes zero, because normalizing a zero vector gives zero.
            forward = new Vector3(forward.x, 0, forward.z).normalized * forward.magnitude;

            targetPosition = new Vector3(transform.position.x, other.transform.position.y - minDistanceToSurface, transform.position.z);

            if (airParticles)
            {
				ParticleSystem.MainModule main = airParticles.main;
                main.gravityModifierMultiplier = 0;
            }
        }
        else if (!other.CompareTag("Air"))
        {
            //Взрыв
            HitDetector hit = other.GetComponent<HitDetector>();
            // A collider without a HitDetector still detonates, just without damage.
            if (hit != whoShotMe)
            {
                if (hit)
                {
                    hit.health.ChangeHealth(-damage);
                }
                Explode();
            }
        }
    }

    public void Explode()
    {
        // The integer Random.Range excludes the upper bound, so every prefab index can be chosen;
        // an empty array throws when indexed.
        int r = Random.Range(0, possibleExplosions.Length);
        Instantiate(possibleExplosions[r], transform.position, Quaternion.identity);

        if (airParticles)
        {
            // The trail is detached before the torpedo is destroyed, so its particles already
            // emitted stay visible for 8 seconds while emission stops.
            airParticles.transform.SetParent(null);
            Destroy(airParticles.gameObject, 8);
			ParticleSystem.EmissionModule emission = airParticles.emission;
            emission.enabled = false;
        }

        Sounds.Instance.PlayExplosion();

        Destroy(gameObject);
    }
}
