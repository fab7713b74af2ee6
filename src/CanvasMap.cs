/*
 * Shows mission objects as icons on a UI map. Start adds a marker for the player's target position
 * and one for each target to destroy, keeping mapPoints and realObjects as parallel lists. Update
 * places each marker from world x and z using the kx, ky scales and dx, dy offsets, turning it by
 * the object's yaw.
 */
using System.Collections.Generic;
using UnityEngine;

public class CanvasMap : MonoBehaviour
{
	public RectTransform map;
	float MapSize;
	public List<RectTransform> mapPoints = new List<RectTransform>();
	public List<Transform> realObjects = new List<Transform>();
	public GameObject enemyPointPrefab;
	public GameObject targetPointPrefab;
	int i;

	public float dx = 0f;
	public float dy = 0f;
	public float kx = 0f;
	public float ky = 0f;

	void Start()
	{
		MapSize = map.sizeDelta.x;

		if (MissionController.Instance.mission.playersTargetPosition)
		{
			AddPoint(targetPointPrefab, MissionController.Instance.mission.playersTargetPosition);
		}

		for (int i = 0; i < MissionController.Instance.mission.targetsToDetroy.Count; i++)
		{
			AddPoint(enemyPointPrefab, MissionController.Instance.mission.targetsToDetroy[i].transform);
		}
	}

	void AddPoint(GameObject mapPointPrefab, Transform worldGameObject)
	{
		Debug.Log("Created on map: " + mapPointPrefab);
		GameObject go = Instantiate(mapPointPrefab, transform);
		RectTransform rect = go.GetComponent<RectTransform>();
		rect.transform.localScale = Vector3.one;
		mapPoints.Add(rect);
		realObjects.Add(worldGameObject);
		go.SetActive(true);
	}

	void Update()
	{
		ShowEverything();
	}

	void ShowEverything()
	{
		for (i = 0; i < realObjects.Count; i++)
		{
			if (realObjects[i])
			{
				// With kx 0.5, dx 10 and world x 100, the anchored x is 60.
				mapPoints[i].anchoredPosition = new Vector2(
				kx * realObjects[i].transform.position.x + dx, ky * realObjects[i].transform.position.z + dy);
				mapPoints[i].transform.eulerAngles = new Vector3(0f, 0f, -realObjects[i].transform.eulerAngles.y);
			}
			else if (mapPoints[i])
			{
				Destroy(mapPoints[i].gameObject);
			}

		}
	}
}
