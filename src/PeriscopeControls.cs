/*
 * Tilts the periscope with the Vertical2 axis. The input moves a blend factor that starts at 0.5
 * and is kept between 0 and 1. The rotation is slerped from angleLimitUp at 0 to angleLimitDown at
 * 1, and positive input moves it toward angleLimitUp.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PeriscopeControls : MonoBehaviour
{
    public Transform angleLimitUp, angleLimitDown;
    float inputY;
    float rotatSlerp = 0.5f;
    private Transform tr;

    // Use this for initialization
    void Start()
    {
        tr = this.transform;
    }

    // Update is called once per frame
    void Update()
    {
        inputY = CrossPlatformInputManager.GetAxis("Vertical2");
        rotatSlerp -= inputY * Time.deltaTime * 0.15f;
        rotatSlerp = Mathf.Clamp(rotatSlerp, 0, 1);
        tr.rotation = Quaternion.Slerp(angleLimitUp.rotation, angleLimitDown.rotation, rotatSlerp);
    }
}
