/*
 * Holds a Health reference; Shooting passes this component to each torpedo as its shooter.
 */
using UnityEngine;

public class HitDetector : MonoBehaviour
{
	public Health health;
}
