/*
 * Runs a bubble blower made of a particle child, a box trigger, an area effector, an animator and
 * an audio source, which MakeEnable and MakeDisable switch together. It is enabled while
 * ApplicationData.isBubbleHerricaneEnable is set or needTicket is false. With autoOnOff set, it
 * then cycles itself off and on. The player entering or leaving the trigger fades the sound in or
 * out after one second. Leaving view schedules a disable five seconds later unless the blower
 * becomes visible first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleBlow : MonoBehaviour
{
    [Header("Setting")]
    public bool needTicket = true;
    public bool autoOnOff = true;
    public GameObject player;
    public bool stopOnInvisible = true;

    [Header("When Sound is Stopped(Stop, FadeIn, FadeOut)")]
    public int secondsToFadeSound = 2;

    /// <summary>
    /// Each FadeSound sets this true before its 0.2 s wait, so a fade already looping normally
    /// exits at its next check before the new one resets the flag.
    /// </summary>
    private bool fadeFinish;
    private Animator myAnimator;

    private bool isVisible;
    private bool isEnable=true;

    void Start()
    {
        myAnimator = GetComponent<Animator>();

        if (player==null)
        {
            player = GameObject.Find("Player");
        }

        if (stopOnInvisible)
        {
            MakeDisable();
        }
    }

    void FixedUpdate()
    {
        // While a ticket is needed and the flag is off, a disable five seconds out is queued as
        // long as isEnable stays true.
        if (!ApplicationData.isBubbleHerricaneEnable && needTicket)
        {
            if (isEnable)
            {
                Invoke("MakeDisable", 5);
            }
        }
        else
        {
            if (!isEnable)
            {
                MakeEnable();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isEnable)
        {
            if (other.tag == "Player")
            {
                CancelInvoke("DelayFadeSoundIn");
                CancelInvoke("DelayFadeSoundOut");
                Invoke("DelayFadeSoundIn", 1);
            }
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            CancelInvoke("DelayFadeSoundOut");
            CancelInvoke("DelayFadeSoundIn");
            Invoke("DelayFadeSoundOut", 1);
        }
    }

    void DelayFadeSoundIn()
    {
        StartCoroutine(FadeSound("FadeIn"));
    }

    void DelayFadeSoundOut()
    {
        StartCoroutine(FadeSound("FadeOut"));
    }

    /// <summary>
    /// Each step waits 0.2 s and moves the volume by 0.2/secondsToFadeSound. With the default 2
    /// that is 0.1 per step, so a fade-in from 0 takes about ten steps, or 2 seconds. A fade-out
    /// ends at or below 0.1 and then stops playback.
    /// </summary>
    IEnumerator FadeSound(string inOrOut)
    {
        float waitForSec = 0.2F;

        fadeFinish = true;
        yield return new WaitForSeconds(waitForSec);

        fadeFinish = false;
        if (inOrOut == "FadeIn")
        {
            GetComponent<AudioSource>().Play();
        }
        
        while (!fadeFinish)
        {
            if (inOrOut == "FadeIn")
            {
                if (GetComponent<AudioSource>().volume < 1)
                {
                    GetComponent<AudioSource>().volume += waitForSec/secondsToFadeSound;
                }
                else
                {
                    fadeFinish = true;
                }
            }
            else
            {
                if (GetComponent<AudioSource>().volume > 0.1)
                {
                    GetComponent<AudioSource>().volume -= waitForSec/secondsToFadeSound;
                }
                else
                {
                    fadeFinish = true;
                }
            }
                yield return new WaitForSeconds(waitForSec);
        }
        if (inOrOut == "FadeOut")
        {
            GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// The effector's state picks the branch. On switches to off, with the next call in 3 s. Off
    /// and visible switches to on, with the next call in 5 s. Off and not visible only rechecks in
    /// 3 s.
    /// </summary>
    void MakeAutoOnOff()
    {
        int extraDelay = 0;
        if (autoOnOff)
        {
            if (GetComponent<AreaEffector2D>().enabled)
            {
                gameObject.transform.Find("ParticleBubble").gameObject.SetActive(false);
                GetComponent<BoxCollider2D>().enabled = false;
                GetComponent<AreaEffector2D>().enabled = false;
                myAnimator.enabled = false;
                extraDelay = 0;
                StartCoroutine(FadeSound("FadeOut"));
            }
            else
            {
                if (isVisible)
                {
                    gameObject.transform.Find("ParticleBubble").gameObject.SetActive(true);
                    GetComponent<BoxCollider2D>().enabled = true;
                    GetComponent<AreaEffector2D>().enabled = true;
                    myAnimator.enabled = true;
                    extraDelay = 2;
                    StartCoroutine(FadeSound("FadeIn"));
                }
            }
            CancelInvoke("MakeAutoOnOff");
            Invoke("MakeAutoOnOff", 3 + extraDelay);
        }
        
    }

    void MakeEnable()
    {
        isEnable = true;
        gameObject.transform.Find("ParticleBubble").gameObject.SetActive(true);
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<AreaEffector2D>().enabled = true;
        myAnimator.enabled = true;

        if (autoOnOff)
        {
            CancelInvoke("MakeAutoOnOff");
            Invoke("MakeAutoOnOff", 5);
        }

    }

    /// <summary>
    /// Cancelling the auto cycle keeps the blower off until MakeEnable, which restarts the cycle
    /// five seconds later when autoOnOff is set.
    /// </summary>
    void MakeDisable()
    {
        isEnable = false;
        gameObject.transform.Find("ParticleBubble").gameObject.SetActive(false);
        GetComponent<AreaEffector2D>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        myAnimator.enabled = false;

        StartCoroutine(FadeSound("FadeOut"));

        CancelInvoke("MakeAutoOnOff");
    }

    void OnBecameInvisible()
    {
        isVisible = false;
        if (stopOnInvisible)
        {
            Invoke("MakeDisable", 5);
        }

    }

    void OnBecameVisible()
    {
        isVisible = true;
        // Coming back into view cancels a disable pending from OnBecameInvisible and re-enables
        // the blower at once if allowed.
        if (ApplicationData.isBubbleHerricaneEnable || (!needTicket))
        {
            CancelInvoke("MakeDisable");
            if (!isEnable)
            {
                MakeEnable();
            }

        }
    }
}
