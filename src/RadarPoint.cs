using UnityEngine;
using UnityEngine.UI;

public class RadarPoint : MonoBehaviour {

    private Image img;
    Color transpar = new Color(1, 1, 1, 0);

    // Use this for initialization
    void Start()
    {
        img = GetComponent<Image>();
        // Destroyed after 3 seconds; the Lerp fades toward transparent exponentially, not
        // linearly.
        Destroy(gameObject, 3);
    }

    // Update is called once per frame
    void Update()
    {
        img.color = Color.Lerp(img.color, transpar, Time.deltaTime * 2);
    }
}
