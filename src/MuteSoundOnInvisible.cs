/*
 * Stops this object's sound when no camera renders it and plays it again from the start when it
 * becomes visible.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MuteSoundOnInvisible : MonoBehaviour
{

    void OnBecameInvisible()
    {
        GetComponent<AudioSource>().Stop();
    }


    void OnBecameVisible()
    {
        GetComponent<AudioSource>().Play();
    }
}
