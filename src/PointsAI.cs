/*
 * Singleton that creates random waypoint objects for AI, parented to itself, inside the box
 * between pointMin and pointMax. Surface points use pointMax's height. Underwater points get a
 * random height, then a ray is cast down from 100 units above against the ground layers, and a hit
 * lifts the point to 2 units above the ground.
 */
using UnityEngine;

public class PointsAI : MonoBehaviour
{
    private static PointsAI _instance;

    public static PointsAI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PointsAI>();
            }
            return _instance;
        }
    }

    public GameObject targetPrefab;
    public Transform pointMin, pointMax;
    public LayerMask groundOnly;

    public Transform newRandomTargetPoint(bool underwater = false)
    {
        var newTarget = Instantiate(targetPrefab);
        newTarget.transform.SetParent(transform);
        float x = Random.Range(pointMin.position.x, pointMax.position.x);
        float z = Random.Range(pointMin.position.z, pointMax.position.z);
        float y = pointMax.position.y;

        if (underwater)
        {
            y = Random.Range(pointMin.position.y, pointMax.position.y);
            Ray ray = new Ray(new Vector3(x, y + 100, z), Vector3.down);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 200, groundOnly))
            {
                y = hit.point.y + 2;
            }
            // If the ground pushed the point above the top of the box, the target is destroyed and
            // the method tries again until a position fits.
            if(y > pointMax.position.y)
            {
                Destroy(newTarget.gameObject);
                return newRandomTargetPoint(underwater);
            }
        }

        newTarget.transform.position = new Vector3(x, y, z);

        return newTarget.transform;
    }
}
