/*
 * Moves the bomb by fallingSpeed in its local space every frame, turns its collider on two seconds
 * after Start, and calls Explode once a random 5–20 second lifetime runs out.
 */
using UnityEngine;

public class Bomb : Torpeda
{
	float dieAfter;
	public Vector3 fallingSpeed;
	float activateAfter;

	public bool dontDieAfterTime;
	public bool randomStartRotation = true;
	// Use this for initialization
	void Start ()
	{
		if (!dontDieAfterTime)
		{
			dieAfter = Time.time + Random.Range (5f, 20f);
		}
		else
		{
			dieAfter = 9999f;
		}
		activateAfter = Time.time + 2;

		if (randomStartRotation)
		{
			transform.rotation = Random.rotation;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		transform.Translate(fallingSpeed * Time.deltaTime);

		if (Time.time > activateAfter)
		{
			GetComponent<Collider>().enabled = true;

			if (dontDieAfterTime)
			{
				enabled = false;
			}

			// Pushing the time far ahead keeps this activation block from running again.
			activateAfter = Time.time + 9999f;
		}

		if (Time.time > dieAfter)
		{
			Explode();
		}
	}
}
