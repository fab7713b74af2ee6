/*
 * Shows an upgrade level as a row of segment images, setting each segment's sprite to the on or
 * off icon whenever UpdateVisualBar receives a level.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarUpgrade : MonoBehaviour
{
    //0 - 10
    private int lvlUpgrade;


    [SerializeField] private Sprite iconSegmentOn;
    [SerializeField] private Sprite iconSegmentOff;

    [SerializeField] private Image[] upgradeI = new Image[10];

    public Button btn;


	// Use this for initialization
	void Start () {
		
	}

    // Обновление внешнего вида полосы
    public void UpdateVisualBar(int _lvlUpgrade)
    {
        lvlUpgrade = _lvlUpgrade;

		for (int i = 0; i < upgradeI.Length; i++)
		{
	        // Segment i is on when its index is below the level, so level 3 lights indices 0 to 2,
	        // and level 0 or less turns every segment off.
	        if(i <= lvlUpgrade - 1)
	        {
	            upgradeI[i].sprite = iconSegmentOn;
	        }
	        else
	        {
	            upgradeI[i].sprite = iconSegmentOff;
	        }
		}
    }
}
