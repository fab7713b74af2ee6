/*
 * Lazily found singleton that holds the game's sound clips and one AudioSource. PlaySound uses
 * PlayOneShot, so clips can overlap. PlayExplosion picks an explosion clip at random, and since
 * integer Random.Range excludes its upper bound, every index it picks is valid.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{
    private static Sounds _instance;

    public static Sounds Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Sounds>();
            }
            return _instance;
        }
    }

    public AudioSource audioSource;

    public AudioClip warning;
    public AudioClip[] explosions;
    public AudioClip launchTorpedo;
    public AudioClip sonar;


    public void PlaySound(AudioClip audioClip)
    {
        audioSource.PlayOneShot(audioClip);
    }

    public void PlayExplosion()
    {
        int i = Random.Range(0, explosions.Length);
        PlaySound(explosions[i]);
    }
}
