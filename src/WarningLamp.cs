/*
 * Blinks activeLamp by toggling it each time half a second of frame time passes, and turns it off
 * whenever this component is disabled.
 */
using UnityEngine;

public class WarningLamp : MonoBehaviour {
    public GameObject activeLamp;
    private float timer;
    private float period = 0.5f;
    
    void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            timer = period;
            activeLamp.SetActive(!activeLamp.activeInHierarchy);
        }
    }

    private void OnDisable()
    {
        activeLamp.SetActive(false);
    }
}
