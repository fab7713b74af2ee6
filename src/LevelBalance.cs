/*
 * Serializable tuning values for one level (index, speed, duration, score) with a rich-text
 * summary string.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelBalance 
{
	public int index = 0;
	public float speed;
	/// <summary>
	/// ////Tiempo en segundos de duracion del nivel
	/// </summary>
	public int time;
	public int score;


	/// <summary>
	/// Labels are wrapped in green color tags and values in yellow ones.
	/// </summary>
	public override string ToString()
	{
		return string.Format("<color=green>Level</color> index:<color=yellow>{0}</color> speed:<color=yellow>{1}</color> time:<color=yellow>{2}</color> score:<color=yellow>{3}</color>", this.index, this.speed, this.time, this.score);
	}
}
