/*
 * Clones wpPrefab at this node's position and rotation under the same parent, then links the clone
 * as this WP's first next waypoint.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CreateCubes : MonoBehaviour {

    public GameObject wpPrefab = null;

	public void CreateCube()
    {
        GameObject cube = Instantiate(wpPrefab, transform.position, transform.rotation);
        cube.transform.parent = transform.parent;
        GetComponent<WP>().next_wps[0] = cube.transform;
        cube.name = "Node";
	}
}
