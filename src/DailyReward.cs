/*
 * GetCurrentDay sets day 0, so Start shows the first day's sprite as today's image.
 */
using UnityEngine;
using UnityEngine.UI;


public class DailyReward : MonoBehaviour 
{
    public Image[] dayImages;
    public Image todayImage;

    public int currentDay;

    void GetCurrentDay()
    {
        currentDay = 0;
    }

    void Start()
    {
        GetCurrentDay();
        todayImage.sprite = dayImages[currentDay].sprite;
    }
}
