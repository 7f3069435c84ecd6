/*
 * Runs the option screen's audio: it restores and saves the master volume and the music and effect
 * mute toggles through PlayerPrefs, plays click sounds and leaves the screen. Start lifts the
 * screen cover and loads the saved values into the UI. GoHome and GoOption share one isClicked
 * latch, request the scene change through ApplicationData and fade out the AudioSource on this
 * object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class AudioMain : MonoBehaviour {

	float waitForSec=0.1f;
	float lengthFadeSec=1.5f;
	bool lockEscape;
	public AudioSource audioMain;
	public AudioSource audioEffect;
	public AudioClip audioSpawn;
	public AudioClip audioItem;
	public AudioClip audioClick;
	public GameObject toggleMusic,toggleSound;
	Slider audioSlider;
	bool isClicked;


	void Start () {
		ApplicationData.ScreenCover("up",string.Empty);
		audioSlider=GameObject.Find("SliderAudioMain").GetComponent<Slider>();
		if (PlayerPrefs.HasKey ("AudioMainVolumn")) {
			audioSlider.value=PlayerPrefs.GetFloat("AudioMainVolumn");
		}


		// Saved mute values use 1 for on and 2 for off. A missing key reads as 0, which leaves the
		// toggle as it was set in the scene.
		if (PlayerPrefs.GetInt("MuteSoundMain")==1) {
			toggleMusic.GetComponent<Toggle>().isOn=true;
		}else if (PlayerPrefs.GetInt("MuteSoundMain")==2){
			toggleMusic.GetComponent<Toggle>().isOn=false;
		}
		
		if (PlayerPrefs.GetInt("MuteSoundEffect")==1) {
			toggleSound.GetComponent<Toggle>().isOn=true;
		}else if (PlayerPrefs.GetInt("MuteSoundEffect")==2){
			toggleSound.GetComponent<Toggle>().isOn=false;
		}
	}

	void Update () {
		// Nothing in this class clears lockEscape, so Cancel triggers GoOption at most once per
		// object.
		if (Input.GetButtonDown("Cancel") && lockEscape==false) {
			lockEscape=true;
			GoOption();
		}
	}

	public void GoHome(){
		if (isClicked==false) {
			isClicked=true;
			PlaySound("audioClick");
			ApplicationData.GoToScene("Home");
			StartCoroutine(FadeSound("FadeOut"));
		}
	}

	public void SetMuteMusic(){
		if (toggleMusic.GetComponent<Toggle>().isOn) {
			PlayerPrefs.SetInt("MuteSoundMain",1);
			audioMain.mute=false;
		}else{
			PlayerPrefs.SetInt("MuteSoundMain",2);
			audioMain.mute=true;
		}
		PlayerPrefs.Save();
	}
	
	public void SetMuteSound(){
		if (toggleSound.GetComponent<Toggle>().isOn) {
			PlayerPrefs.SetInt("MuteSoundEffect",1);
			audioEffect.mute=false;
		}else{
			PlayerPrefs.SetInt("MuteSoundEffect",2);
			audioEffect.mute=true;
		}
		PlayerPrefs.Save();
	}

	public void SetAudio(){
		AudioListener.volume=audioSlider.value;
		PlayerPrefs.SetFloat("AudioMainVolumn",audioSlider.value);
	}

	public void GoOption(){
		if (isClicked==false) {
			isClicked=true;
			PlaySound("audioClick");
			ApplicationData.GoToScene("Option");
			StartCoroutine(FadeSound("FadeOut"));
		}
	}
	GameObject root;
	bool fadeFinish;
	/// <summary>
	/// Steps the volume of this object's own AudioSource, which is not necessarily audioMain, by
	/// waitForSec/lengthFadeSec every waitForSec seconds. With 0.1/1.5, that is about 0.067 per
	/// step, so a fade-out from 1 needs about 15 steps, roughly 1.5 seconds, before the volume is
	/// at most 0.01 and the source is stopped.
	/// </summary>
	IEnumerator FadeSound(string inOrOut){
		root=this.gameObject;
		fadeFinish=false;
		if (inOrOut=="FadeIn") {
			root.GetComponent<AudioSource>().Play();
		}
		while(fadeFinish==false){
			if (inOrOut=="FadeIn") {
				if (root.GetComponent<AudioSource>().volume<1f) {
					root.GetComponent<AudioSource>().volume+=waitForSec/lengthFadeSec;
				}else{
					fadeFinish=true;
				}
			}else{
				if(root.GetComponent<AudioSource>().volume>0.01f){
					root.GetComponent<AudioSource>().volume-=waitForSec/lengthFadeSec;
				}else{
					fadeFinish=true;
				}
			}
			
			yield return new WaitForSeconds(waitForSec);
		}
		if (inOrOut=="FadeOut") {
			root.GetComponent<AudioSource>().Stop();
		}
	}

	/// <summary>
	/// Unknown names fall back to the click clip.
	/// </summary>
	public AudioClip SelectSound(string whatSound){
		switch (whatSound) {
		case "audioSpawn":
			return audioSpawn;
		case "audioItem":
			return audioItem;
		case "audioClick":
			return audioClick;
		default:
			return audioClick;
		}
	}

	public void PlaySound(string whatSound){
		audioEffect.PlayOneShot (SelectSound (whatSound));
	}
	
}
