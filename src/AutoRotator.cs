using UnityEngine;

public class AutoRotator : MonoBehaviour
{
    Transform tr;
    public Vector3 rotationSpeed;
	// Use this for initialization
	void Start ()
    {
        // Caches the transform once for use every frame.
        tr = transform;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // rotationSpeed is in degrees per second per axis. Scaling by deltaTime keeps the spin
        // independent of frame rate.
        tr.Rotate(rotationSpeed * Time.deltaTime);
	
	}
}
