/*
 * Runs the bonus-mode player-select screen: three panels for players 1 to 3, each with three
 * character buttons. Start resets the round and player counters and arrays in ApplicationData,
 * greys every button, and gives player 1 character 1. Players 2 and 3 start unselected with dimmed
 * frames. PlayerSelect toggles one panel's choice, and GoPlay turns the choices into the player
 * count and list before loading Level7_1. Cancel goes back to the Bonus scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class BonusPSelectMain : MonoBehaviour {
	
	GameObject[] panelPlayerFrames;
	Transform[] panelPlayerSelects;
	bool lockEscape;
	public AudioSource audioMain; 
	public AudioSource audioEffect;
	public AudioClip audioSpawn;
	public AudioClip audioItem;
	public AudioClip audioClick;

	bool isClicked;
	bool fadeFinish;
	GameObject root;

    void Update (){
		if(Input.GetButtonDown("Cancel") && !lockEscape){
			lockEscape = true;
			GoBack();
		}
    }
	
	void Start () {
		ApplicationData.ScreenCover("up");
		ApplicationData.haveCutScene = true;
		if(PlayerPrefs.GetInt("MuteSoundMain") == 2){
			audioMain.mute = true;
		}
		if(PlayerPrefs.GetInt("MuteSoundEffect") == 2){
			audioEffect.mute = true;
		}
		ApplicationData.roundTime = 1;	
		ApplicationData.playerTime = 1;	
		ApplicationData.currentPlayerChar = 1;
		// Fresh zeroed arrays mean every player starts unselected; index 0 is not used by this
		// screen.
		ApplicationData.playerCharSelects = new int[4];
		ApplicationData.roundPlayerPoints = new int[4,4];
		ApplicationData.roundPlayerWins = new int[10];
		ApplicationData.roundPlayerWinTexts = new string[4];
		panelPlayerFrames = new GameObject[] { null, GameObject.Find("PanelP1"), GameObject.Find ("PanelP2"), GameObject.Find ("PanelP3") };
		panelPlayerSelects = new Transform[] { null, GameObject.Find("PanelPlayerSelect1").transform, GameObject.Find ("PanelPlayerSelect2").transform, GameObject.Find ("PanelPlayerSelect3").transform };
		for(int i = 1; i <= 3; i++){
			for(int k = 1; k <= 3; k++){
				// Each button passes its panel and button number into PlayerSelect, with copies
				// taken so each closure keeps its own pair.
				panelPlayerSelects[i].GetChild(k-1).GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1f);

				int tempK = k;	
				int tempI = i;	
				panelPlayerSelects[i].GetChild(k-1).GetComponent<Button>().onClick.AddListener(() => PlayerSelect(tempI, tempK));   

			}
			if(i == 1){ 
				panelPlayerSelects[i].GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
				ApplicationData.playerCharSelects[i] = 1;
			}
			// With fresh arrays, only players 2 and 3 are still 0 here, so only their frames are
			// dimmed.
			if(ApplicationData.playerCharSelects[i] == 0){
				panelPlayerFrames[i].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.7f);
			}
		}
	}
	
	/// <summary>
	/// Clicking the selected button clears it, and clicking another selects that one. Player 1 can
	/// never end up with nothing: if player 1 has 2 and clicks 2, the choice drops to 0 and is
	/// forced back to 1. If player 2 has 3 and clicks 3, it ends at 0 and the frame dims.
	/// </summary>
	public void PlayerSelect(int panelId, int buttonId) {
		PlaySound("audioClick");
		int oldValue = ApplicationData.playerCharSelects[panelId];
		ApplicationData.playerCharSelects[panelId] = 0;
		for(int k = 1; k <= 3; k++){
			if(k == buttonId && oldValue != k){
				panelPlayerSelects[panelId].GetChild(k-1).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
				ApplicationData.playerCharSelects[panelId] = k;
			}
			else{
				panelPlayerSelects[panelId].GetChild(k-1).GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1f);
			}
		}
		if(ApplicationData.playerCharSelects[panelId] == 0){
			if(panelId == 1){
				ApplicationData.playerCharSelects[panelId] = 1;
				panelPlayerSelects[panelId].GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
				panelPlayerFrames[panelId].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.7f);
			}
			else{
				panelPlayerFrames[panelId].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.7f);
			}
		}
		else{
			panelPlayerFrames[panelId].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.7f);
		}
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
	/// With choices {1:2, 2:0, 3:1}, numberPlayer is 2, lastPlayer is 3, allPlayer is "[1][3]" and
	/// currentPlayerChar is 2.
	/// </summary>
	public void GoPlay(){	
		if(isClicked == false){
			isClicked = true;
			PlaySound("audioClick");
			ApplicationData.allPlayer = string.Empty;
			int numPlayer = 0;
			for(int i = 1; i <= 3; i++){
				if(ApplicationData.playerCharSelects[i] != 0){
					numPlayer ++;
					ApplicationData.lastPlayer = i;
					ApplicationData.allPlayer = ApplicationData.allPlayer + "[" + i + "]";
				}
			}
			ApplicationData.numberPlayer = numPlayer;
			// Player 1's choice is always nonzero, because Start and PlayerSelect both keep it at
			// least 1.
			ApplicationData.currentPlayerChar = ApplicationData.playerCharSelects[1];
			ApplicationData.playerTime = 1;	
			ApplicationData.GoToScene("Level7_1");
			StartCoroutine(this.FadeSound("FadeOut"));
		}
	}

	/// <summary>
	/// Same volume stepping as the bonus menu: 15 steps of about 0.067, 0.1 s apart, then stop on
	/// fade-out.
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
