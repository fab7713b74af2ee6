/*
 * Holds an empty Awake, so the component has no runtime effect.
 */
using UnityEngine;

public class GameCenterInit : MonoBehaviour {

    void Awake () {
    }
}
