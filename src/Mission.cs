/*
 * Scene component with player start and target points, a stealth flag and objects to destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mission : MonoBehaviour 
{
	public Transform 			playersStartPosition;
	public Transform 			playersTargetPosition;
	public bool 				isStealthMission= false;
	public List<GameObject>		targetsToDetroy;
}
