/*
 * Runs a help screen's navigation and audio. On start it reveals the screen and mutes the music or
 * effects source when its stored preference equals 2. The Cancel button or the public navigation
 * methods play a click, load a scene through ApplicationData and fade out the AudioSource on this
 * GameObject. The shared isClicked flag lets only the first navigation request through.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HelpMain : MonoBehaviour
{
	/// <summary>
	/// Set on the first Cancel press and never reset, so further presses do nothing.
	/// </summary>
	bool lockEscape = false;
	public AudioSource audioMain;
	public AudioSource audioEffect;
	public AudioClip audioSpawn;
	public AudioClip audioItem;
	public AudioClip audioClick;
	/// <summary>
	/// Never reset here, so once either navigation method runs, later calls are ignored.
	/// </summary>
	bool isClicked = false;
	bool fadeFinish = false;
	GameObject root = null;

	void Start() {
		ApplicationData.ScreenCover("up", string.Empty);

		//Check sound option value
		if(PlayerPrefs.GetInt("MuteSoundMain") == 2){
			this.audioMain.mute = true;
		}
		if(PlayerPrefs.GetInt("MuteSoundEffect") == 2){
			this.audioEffect.mute = true;
		}
	}

	void Update() {
		if(Input.GetButtonDown("Cancel") && !this.lockEscape){
			this.lockEscape = true;
			this.GoOption();
		}
	}

	public void GoHome() {
		if(!this.isClicked){
			this.isClicked = true;
			this.PlaySound("audioClick");
			ApplicationData.GoToScene("Home");
			StartCoroutine(this.FadeSound("FadeOut"));
		}
	}
	public void GoOption() {
		if(!this.isClicked){
			this.isClicked = true;
			this.PlaySound("audioClick");
			ApplicationData.GoToScene("Option");
			StartCoroutine(this.FadeSound("FadeOut"));
		}
	}

	/// <summary>
	/// Each 0.1 s tick changes volume by 0.1 / 1.5 ≈ 0.067, so fading from 1.0 to below 0.01 takes
	/// about 15 ticks (≈1.5 s); any argument other than "FadeIn" fades out.
	/// </summary>
	IEnumerator FadeSound(string inOrOut) {
		float waitForSec = 0.1f;
		float lengthFadeSec = 1.5f;
		this.root = this.gameObject;
		this.fadeFinish = false;

		if(inOrOut == "FadeIn"){
			this.root.GetComponent<AudioSource>().Play();
		}

		while(!this.fadeFinish){
			if(inOrOut == "FadeIn"){
				if(this.root.GetComponent<AudioSource>().volume < 1.0f){
					this.root.GetComponent<AudioSource>().volume += waitForSec / lengthFadeSec;
				}else{
					this.fadeFinish = true;
				}
			}else{
				if(this.root.GetComponent<AudioSource>().volume > 0.01f){
					this.root.GetComponent<AudioSource>().volume -= waitForSec / lengthFadeSec;
				}else{
					this.fadeFinish = true;
				}
			}
			yield return new WaitForSeconds(waitForSec);
		}

		if(inOrOut == "FadeOut"){
			this.root.GetComponent<AudioSource>().Stop();
		}
	}

	public AudioClip SelectSound(string whatSound) {
		switch(whatSound){
		case "audioSpawn":
			return this.audioSpawn;
		case "audioItem":
			return this.audioItem;
		case "audioClick":
			return this.audioClick;
		// Unrecognised names fall back to the click clip.
		default:
			return this.audioClick;
		}
	}

	public void PlaySound(string whatSound) {
		this.audioEffect.PlayOneShot(this.SelectSound(whatSound));
	}
}
