/*
 * Spins the propeller about rotat. Its speed eases toward controls.targetAcceleration projected
 * onto body.forward and multiplied by its magnitude, so the propeller turns backwards when thrust
 * points behind the body.
 */
using UnityEngine;

public class PropellerAutoRotator : MonoBehaviour
{
    public Vector3 rotat;

    public Controls controls;

    private float speed;

    private Transform tr;
    private Transform body;

    // Use this for initialization
    void Start()
    {
        body = controls.body;
        tr = transform;
    }

    // Update is called once per frame
    void Update()
    {
        speed = Mathf.Lerp(speed, Vector3.Dot(controls.targetAcceleration, body.forward) * controls.targetAcceleration.magnitude, Time.deltaTime);
        tr.Rotate(rotat * speed * Time.deltaTime, Space.Self);
    }

}
