/*
 * Keeps a UI mark over an enemy's screen position while the enemy is in front of the main camera;
 * otherwise it parks the mark off-screen at 9999.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyMark : MonoBehaviour
{
	public RectTransform rect;
	public Transform enemy;
	Camera cam;
	Transform camTr;
	void Start()
	{
		cam = Camera.main;
		camTr = cam.transform;
	}

	void Update()
	{
		if (Vector3.Dot(enemy.position - camTr.position, camTr.forward) > 0f)
		{
			transform.position = cam.WorldToScreenPoint(enemy.position);
		}
		else
		{
			transform.position = Vector3.one * 9999f;
		}
	}
}
