/*
 * Runs a buster button whose count is stored in GControler.Instance.buster and shown in a text
 * label. Use disables the button and empties its icon, Update refills the icon over timeCoolDown
 * seconds, and the CoolDown coroutine then restores the button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BusterContainer : MonoBehaviour {

    [SerializeField]
    Text txtNumBuster; // Текст с количеством бастеров

    [SerializeField]
    Image imgButton; // Иконка кнопки бастера

    [SerializeField]
    Button button; // Кнопка использования бастера

    bool inCoolDown; // Перезарядка

    float timeCoolDown = 2.0F;


	void Start()
    {
        // Reads the count through the getter so the label starts out matching the stored value;
        // the setter keeps the label in sync after that.
        txtNumBuster.text = NumBuster.ToString();
	}
	


	void Update()
    {
        if (inCoolDown)
        {
            // With the 2 second default, the fill grows by half per second and nears 1 as the
            // coroutine ends.
            imgButton.fillAmount += Time.deltaTime / timeCoolDown;
        }
		
	}

    // Количество бастеров
    public int NumBuster
    {
        get
        {
            return GControler.Instance.buster;
        }

        set
        {
            GControler.Instance.buster = value;
            txtNumBuster.text = value.ToString();
        }
    }

    // Использование бастера
    public void Use()
    {
        // Nothing happens when no busters remain.
        if (NumBuster <= 0) return;

        button.interactable = false;
        inCoolDown = true;
        imgButton.fillAmount = 0;

        StartCoroutine(CoolDown());
    }

    IEnumerator CoolDown()
    {
        yield return new WaitForSeconds(timeCoolDown);

        inCoolDown = false;
        // The fill is set to exactly 1 because frame steps rarely sum to it precisely.
        imgButton.fillAmount = 1;
        button.interactable = true;
    }
}
