/*
 * Exposes the hit sound's AudioSource through a static instance set on Awake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager instance;
    public AudioSource hitFight;

    private void Awake()
    {
        instance = this;
    }
}
