/*
 * Each time the object is enabled, fades the image from opaque white to transparent over howLong
 * seconds, then deactivates the object. Enabling it again replays the fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideImageAfterTime : MonoBehaviour
{
    public Image img;

    private float timer;

    public float howLong = 0.5f;

    private Color white = new Color(1, 1, 1, 1);
    private Color transpar = new Color(1, 1, 1, 0);

    private void OnEnable()
    {
        timer = howLong;
    }

    private void Update()
    {
        timer -= Time.deltaTime;
        img.color = Color.Lerp(transpar, white, timer / howLong);
        if (timer < 0)
        {
            gameObject.SetActive(false);
        }
    }
}
