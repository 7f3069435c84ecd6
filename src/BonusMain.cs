/*
 * Runs the bonus-mode menu. Start uncovers the screen, mutes either audio source when its saved
 * preference is 2, and wires three level buttons. In gameVersion 1, buttons 2 and 3 are greyed and
 * open a store page; otherwise each button sets currentLevel to its number and loads BonusPSelect.
 * Cancel or GoHome returns to Home, and isClicked lets only one navigation start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class BonusMain : MonoBehaviour {
	
	GameObject[] panelBonusSelects;
	bool lockEscape;
	public AudioSource audioMain; 
	public AudioSource audioEffect;
	public AudioClip audioSpawn;
	public AudioClip audioItem;
	public AudioClip audioClick;
	public GameObject panelConfirm;

	bool isClicked;
	bool fadeFinish;
	GameObject root;

	void Awake(){
		ApplicationData.gameType = "bonus";
	}
	
    void Update (){
		// lockEscape makes the Cancel key act only once.
		if(Input.GetButtonDown("Cancel") && !lockEscape){
			lockEscape = true;
			GoHome();
		}
    }

	void Start () {
		ApplicationData.ScreenCover("up");
		ApplicationData.haveCutScene = true;
		ApplicationData.isInTestMode = false;
		if(PlayerPrefs.GetInt("MuteSoundMain") == 2){
			audioMain.mute = true;
		}
		if(PlayerPrefs.GetInt("MuteSoundEffect") == 2){
			audioEffect.mute = true;
		}
		// Slot 0 is left null so array indexes match the button numbers 1 to 3.
		panelBonusSelects = new GameObject[] { null, GameObject.Find ("Button1"), GameObject.Find ("Button2"), GameObject.Find ("Button3") };
		for(int i = 1; i <= 3; i++){
			if(ApplicationData.gameVersion == 1 && i > 1){
				panelBonusSelects [i].GetComponent<Image> ().color = new Color (0.5f, 0.5f, 0.5f, 1.0f);
				panelBonusSelects [i].GetComponent<Button> ().onClick.AddListener (() => GoMarket ());
			}
			else{
				// Copies i because the lambdas would otherwise all share the loop variable and see
				// 4 after the loop ends.
				int tempI = i;	
				panelBonusSelects [i].GetComponent<Button> ().onClick.AddListener (() => BonusSelect (tempI));
				// Buttons that get the level action lose all their child objects; greyed buttons
				// keep theirs.
				foreach(Transform child in panelBonusSelects [i].transform) {
					GameObject.Destroy(child.gameObject);
				}
			}
		}
	}

	void GoMarket(){
		PlaySound("audioClick");
		Application.OpenURL("market://details?id=com.example.clownlandfull");
	}

	void BonusSelect(int buttonId) {
		PlaySound("audioClick");		
		ApplicationData.currentLevel = buttonId;
		StartCoroutine(this.FadeSound("FadeOut"));
		ApplicationData.GoToScene("BonusPSelect");
	}

	public void GoHome(){
		if(isClicked == false){
			isClicked = true;
			PlaySound("audioClick");
			ApplicationData.GoToScene("Home");
			StartCoroutine(this.FadeSound("FadeOut"));
		}
	}

	public void GoBack(){
		if(isClicked == false){
			isClicked = true;
			PlaySound("audioClick");
			ApplicationData.GoToScene("Bonus");
			StartCoroutine(this.FadeSound("FadeOut"));
		}
	}
	
	/// <summary>
	/// Changes this GameObject's own AudioSource by 0.1/1.5 ≈ 0.067 every 0.1 s. A fade-out from
	/// volume 1 reaches 0.01 or less after 15 steps, about 1.5 s, and then the source is stopped. A
	/// fade-in starts playback and stops stepping once volume reaches 1.
	/// </summary>
	IEnumerator FadeSound(string inOrOut) {
		float waitForSec = 0.1f;
		float lengthFadeSec = 1.5f;
		root = this.gameObject;
		fadeFinish = false;
		if(inOrOut == "FadeIn"){
			root.GetComponent<AudioSource>().Play();
		}
		while (!fadeFinish) {
			if(inOrOut == "FadeIn"){
				if(root.GetComponent<AudioSource>().volume < 1f){
					root.GetComponent<AudioSource>().volume += (waitForSec / lengthFadeSec);
				}
				else{
					fadeFinish = true;  
				}
			}
			else{
				if(root.GetComponent<AudioSource>().volume > 0.01f){
					root.GetComponent<AudioSource>().volume -= (waitForSec / lengthFadeSec);	
				}
				else{
					fadeFinish = true;
				}
			}
			yield return new WaitForSeconds(waitForSec);
		}
		if(inOrOut == "FadeOut" && fadeFinish){
			root.GetComponent<AudioSource>().Stop();
		}
	}
	
	/// <summary>
	/// Unknown names fall back to the click clip.
	/// </summary>
	public AudioClip SelectSound(string whatSound){
		switch (whatSound){
			case "audioSpawn":
				return this.audioSpawn;
			case "audioItem":
				return this.audioItem;
			case "audioClick":
				return this.audioClick;
			default:
				return this.audioClick;
		}
	}
	
	public void PlaySound(string whatSound){
		audioEffect.PlayOneShot(SelectSound(whatSound));
    }
}
