/*
 * Plays and stops the scene's music and hit sound; music starts only when it is not already
 * playing, so repeated calls don't restart it.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public AudioSource mainSound;
    public AudioSource hitSound;

    public void playMainSound()
    {
        if (!mainSound.isPlaying)
            mainSound.Play();
    }

    public void StopMainSound()
    {
        mainSound.Stop();
    }

    public void playHitSound()
    {
        hitSound.Play();
    }
}
