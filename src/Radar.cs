/*
 * Drives the radar screen. Each frame it turns the sweep graphic to follow radarRotator and turns
 * the whole display with the player's heading. EnemySpoted adds a blip at the enemy's flat offset
 * from the player times 0.7, so an enemy 100 east and 50 north appears at (70, 35).
 */
using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour
{
    public Transform player;

    public RectTransform rotatingThing;

    public GameObject enemyPoint;

    private float scaler = 0.7f; // adjust as needed

    public AutoRotator radarRotator;

    private void Update()
    {

        rotatingThing.eulerAngles = new Vector3(0, 0, -radarRotator.transform.localEulerAngles.y + 180);
        transform.eulerAngles = new Vector3(0, 0, player.eulerAngles.y);
    }

    public void EnemySpoted(Transform enemy)
    {
        var newOne = Instantiate(enemyPoint, transform);
        var newOneRect = newOne.GetComponent<RectTransform>();
        newOneRect.localScale = Vector3.one;
        Vector2 pos = new Vector2(enemy.position.x - player.position.x, enemy.position.z - player.position.z) * scaler;
        newOneRect.anchoredPosition = pos;
        newOneRect.gameObject.SetActive(true);
    }
}
