using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One screen mark per ship the sonar has spotted, made from markPrefab under this transform. A
/// mark goes when its ship is destroyed.
/// </summary>
public class EnemyMarks : MonoBehaviour
{
	private static EnemyMarks _instance;

	public static EnemyMarks Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<EnemyMarks>();
			}
			return _instance;
		}
	}

	public GameObject markPrefab;

	private List<EnemyMark> marks = new List<EnemyMark>();

	/// <summary>
	/// Called every frame a ship stays in the sonar beam; an already marked ship is skipped.
	/// </summary>
	public void NewEnemySpoted(Transform enemy)
	{
		if (marks.Exists(mark => mark.enemy == enemy))
		{
			return;
		}
		EnemyMark newMark = Instantiate(markPrefab, transform).GetComponent<EnemyMark>();
		newMark.enemy = enemy;
		newMark.gameObject.SetActive(true);
		marks.Add(newMark);
	}

	void Update()
	{
		for (int i = marks.Count - 1; i >= 0; i--)
		{
			if (marks[i].enemy == null)
			{
				Destroy(marks[i].gameObject);
				marks.RemoveAt(i);
			}
		}
	}
}
