/*
 * Keeps health capped at maxHealth. Once health falls below zero (exactly zero does not count), it
 * reports the object as wrecked to MissionController and tells any BotAi on it to die.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public float health;
    public float maxHealth;

    public virtual void ChangeHealth(float amount)
    {
        health += amount;
        if (health > maxHealth) health = maxHealth;
        if (health < 0) Die();
    }

    private void Die()
    {
        MissionController.Instance.WreckShip(gameObject);
        var ai = GetComponent<BotAi>();
        if (ai)
        {
            ai.Die();
        }
    }

}
