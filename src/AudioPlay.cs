/*
 * Picks one of three assigned clips by name for the object's AudioSource, so each such object
 * plays a single sound and then goes.
 */
using UnityEngine;

public class AudioPlay : MonoBehaviour
{
    public AudioClip a_lightning;
    public AudioClip a_switch;
    public AudioClip a_gib;

    // Plays the named clip once, then removes this object.
    void Play(string clip)
    {
        AudioSource audio = GetComponent<AudioSource>();
        switch (clip)
        {
            case "lightning":
                audio.clip = a_lightning;
                break;
            case "switch":
                audio.clip = a_switch;
                break;
            case "gib":
                audio.clip = a_gib;
                break;
        }
        // A name that matches no case keeps the AudioSource's existing clip.
        audio.Play();
        // Destruction is timed to the clip's length, so the sound is not cut off.
        Destroy(gameObject, audio.clip.length);
    }
}
