/*
 * Menu controller for the option-type scenes. On start it uncovers the screen and mutes the music
 * or the effects when their saved setting is 2. Cancel goes to Home from the Option scene and to
 * Option from any other scene. Each Go method plays a click, loads its scene and fades out the
 * AudioSource on this object. isClicked lets only the first navigation through, so later calls,
 * Cancel included, do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OptionMain : MonoBehaviour
{

    public AudioSource audioMain, audioEffect;
    public AudioClip audioSpawn, audioItem, audioClick;
    public GameObject panelConfirm;

    private bool isClicked = false;
    private bool fadeFinish;
    private GameObject root;

    // Use this for initialization
    void Start()
    {
        ApplicationData.ScreenCover("up", string.Empty);
        // A missing key reads as 0, so only a saved value of exactly 2 mutes.
        if (PlayerPrefs.GetInt("MuteSoundMain") == 2) {
            audioMain.mute = true;
        }
        if (PlayerPrefs.GetInt("MuteSoundEffect") == 2) {
            audioEffect.mute = true;
        }
    }

    // Update is called once per frame
    bool lockEscape = false;
    void Update()
    {
        // lockEscape is set here and never cleared, so Cancel acts once per scene load.
        if (Input.GetButtonDown("Cancel") && !lockEscape) {
            lockEscape = true;
            string sceneName = SceneManager.GetActiveScene().name;
            if (sceneName == "Option") {
                GoHome();
            } else {
                GoOption();
            }
        }
    }

    public void ShowConfirm(string stringSceneNumber)
    {
        PlaySound("audioClick");
        panelConfirm.SetActive(true);
    }

    /// <summary>
    /// GoHome, GoTouch, GoAudio, GoHelp and GoOption share the isClicked guard, so the first one
    /// called wins.
    /// </summary>
    public void GoHome()
    {
        if (!isClicked) {
            isClicked = true;
            PlaySound("audioClick");
            ApplicationData.GoToScene("Home");
            StartCoroutine(FadeSound("FadeOut"));
        }
    }

    public void GoTouch()
    {
        if (!isClicked) {
            isClicked = true;
            PlaySound("audioClick");
            ApplicationData.GoToScene("Touch");
            StartCoroutine(FadeSound("FadeOut"));
        }
    }

    public void GoAudio()
    {
        if (!isClicked) {
            isClicked = true;
            PlaySound("audioClick");
            ApplicationData.GoToScene("Audio");
            StartCoroutine(FadeSound("FadeOut"));
        }
    }

    public void GoHelp()
    {
        if (!isClicked) {
            isClicked = true;
            PlaySound("audioClick");
            ApplicationData.GoToScene("Help");
            StartCoroutine(FadeSound("FadeOut"));
        }
    }

    public void GoOption()
    {
        if (!isClicked) {
            isClicked = true;
            PlaySound("audioClick");
            ApplicationData.GoToScene("Option");
            StartCoroutine(FadeSound("FadeOut"));
        }
    }

    /// <summary>
    /// The volume moves by 0.1/1.5 every 0.1 s, so fading out from 1 takes about 15 ticks, roughly
    /// 1.5 s. The fade ends at a volume of 0.01 or below and then stops the source.
    /// </summary>
    IEnumerator FadeSound(string inOrOut)
    {
        float waitForSec = 0.1f;
        float lengthFadeSec = 1.5f;
        root = gameObject;
        fadeFinish = false;
        if (inOrOut == "FadeIn") root.GetComponent<AudioSource>().Play();
        while (!fadeFinish) {
            if (inOrOut == "FadeIn") {
                if (root.GetComponent<AudioSource>().volume < 1) {
                    root.GetComponent<AudioSource>().volume += waitForSec / lengthFadeSec;
                } else {
                    fadeFinish = true;
                }
            } else {
                if (root.GetComponent<AudioSource>().volume > 0.01f) {
                    root.GetComponent<AudioSource>().volume -= waitForSec / lengthFadeSec;
                } else {
                    fadeFinish = true;
                }
            }
            yield return new WaitForSeconds(waitForSec);
        }
        if (inOrOut == "FadeOut") root.GetComponent<AudioSource>().Stop();
    }


    /// <summary>
    /// Unknown names fall back to the click clip.
    /// </summary>
    public AudioClip SelectSound(string whatSound)
    {
        switch (whatSound)
        {
            case "audioSpawn":
                return audioSpawn;
            case "audioItem":
                return audioItem;
            case "audioClick":
                return audioClick;
        }
        return audioClick;
    }
    public void PlaySound(string whatSound)
    {
        // PlayOneShot lets effects overlap on the same source without cutting each other off.
        audioEffect.PlayOneShot(SelectSound(whatSound));
    }
}
