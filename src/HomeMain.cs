/*
 * Runs the home menu scene. Awake picks the game edition from the number of scenes in the build,
 * and Start fills the version label and title from that edition and the episode data, then applies
 * saved sound settings. The navigation methods share one isClicked latch, so only the first press
 * plays the click, starts the scene change and fades out the music. Two hidden counters toggle
 * saved cheat flags after every fifth call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class HomeMain : MonoBehaviour
{
	public Sprite txtSpecial;

	private bool lockEscape;
	public  AudioSource audioMain;
	public  AudioSource audioEffect;
	public  AudioClip audioSpawn;
	public  AudioClip audioItem;
	public 	AudioClip audioClick;

	private GameObject textVersion;
	private GameObject textLogoTitle;
	private GameObject textSpecialVersion;
	private GameObject imgBackground;
	private GameObject imgForeground;
	private bool isUnlockMode = false;
	private bool isClicked;
	private int  countGodModeClick;
	private int  countUnlockModeClick;
	
	void Awake ()
	{
		// A build with fewer than 15 scenes is treated as edition 1 with one world, and any other
		// build as edition 3; edition 2 is never chosen here.
		if (SceneManager.sceneCountInBuildSettings < 15)
		{
			ApplicationData.gameVersion    = 1;
			ApplicationData.allWorldInGame = 1;
		}
		else
		{
			ApplicationData.gameVersion = 3;
		}
	}
	
	// Init ----------------------------------------------------------------------------------------
	void Start () 
	{
		ApplicationData.ScreenCover("up", string.Empty);
		// Find returns null for a name it doesn't find, so all five objects must exist in the
		// scene for the switches below to work.
		textVersion 	  = GameObject.Find("TextVersion");
		textLogoTitle 	  = GameObject.Find("ImageTitle");
		textSpecialVersion= GameObject.Find("TextSpecialVersion");
		imgBackground	  = GameObject.Find("ImageBackground");
		imgForeground	  = GameObject.Find("ImageForeground");

		switch (ApplicationData.gameVersion)
		{
			case 1: 
				textVersion.GetComponent<Text>().text = "Demo Version";
				// In edition 1 the bonus button's first child label reads FULL, because in that
				// edition GoBonus opens an external page instead of loading the Bonus scene.
				GameObject.Find("ButtonBonus").transform.GetChild(0).gameObject.GetComponent<Text>().text = "FULL";
				break; 
			case 2: 
				textVersion.GetComponent<Text>().text = "Full Version One Clowns"; 
				break; 
			case 3: 
				textVersion.GetComponent<Text>().text = "Full Version"; 
				break; 
		}

		ApplicationData.SetGameEpisode();
		switch (ApplicationData.gameWorldBase)
		{
			// Each of the three special base values sets the special title sprite and a letter,
			// but only the first also tints the background and copies the foreground sprite onto
			// it.
			case 100: 
				textLogoTitle.GetComponent<Image>().sprite = txtSpecial;
				textSpecialVersion.GetComponent<Text>().text = "A";
				imgBackground.GetComponent<Image>().color = new Color(0.2f, 1f, 0.8f, 1f);
				imgBackground.GetComponent<Image>().sprite = imgForeground.GetComponent<Image>().sprite;
				break; 
			case 200: 
				textLogoTitle.GetComponent<Image>().sprite = txtSpecial;
				textSpecialVersion.GetComponent<Text>().text = "B";
				break; 
			case 300: 
				textLogoTitle.GetComponent<Image>().sprite = txtSpecial;
				textSpecialVersion.GetComponent<Text>().text = "C";
				break; 
			default:
				textSpecialVersion.GetComponent<Text>().text = string.Empty;
				break;
		}
		// Sound setting.
		if (PlayerPrefs.GetInt("MuteSoundMain") == 2) 	   audioMain.mute   = true;
		if (PlayerPrefs.GetInt("MuteSoundEffect") == 2)	   audioEffect.mute = true;
		if (PlayerPrefs.HasKey("AudioMainVolumn")) AudioListener.volume = PlayerPrefs.GetFloat("AudioMainVolumn");
		else 													  		AudioListener.volume = 1f;
		if (PlayerPrefs.HasKey("isCheatUnlock")) isUnlockMode = true;
	}


	void Update () 
	{ 	
		// lockEscape lets Cancel call Quit only once, and Quit does nothing if a button press has
		// already set isClicked.
		if (Input.GetButtonDown("Cancel")&& !lockEscape)
		{
			lockEscape = true;
			Quit();
		}
	}

	
	// Scene navigation ----------------------------------------------------------------------------
	public void Quit()
	{
		if (!isClicked)
		{
			isClicked = true;
			PlaySound("audioClick");
			Application.Quit();
		}
	}

	public void GoBonus()
	{
		if (!isClicked)
		{
			isClicked = true;
			PlaySound("audioClick");
			if (ApplicationData.gameVersion > 1)
			{
				ApplicationData.GoToScene("Bonus");
				StartCoroutine(FadeSound("FadeOut"));
			}
			else
			{
				// isClicked is cleared again here because the menu stays open, so the buttons must
				// keep working.
				Application.OpenURL("market://details?id=com.example.clownlandfull");
				isClicked = false;
			}
		}
	}

	public void GoOption()
	{
		if (!isClicked)
		{
			isClicked = true;
			PlaySound("audioClick");
			ApplicationData.GoToScene("Option");
			StartCoroutine(FadeSound("FadeOut"));
		}
	}

	public void GoLobby()
	{
		if (!isClicked)
		{
			isClicked = true;
			PlaySound("audioClick");
			ApplicationData.GoToScene("Lobby");
			StartCoroutine(FadeSound("FadeOut"));
		}
	}

	//-----------------------------------------------------------------------------------------------
	private GameObject root;
	private bool fadeFinish;
	/// <summary>
	/// Every 0.1 s this changes the volume of the AudioSource on the object named HomeMain by 0.1 /
	/// 1.5, about 0.067. A fade out from 1 therefore takes about 15 steps, roughly 1.5 s, until the
	/// volume is at most 0.01, and then the source is stopped.
	/// </summary>
	private IEnumerator FadeSound(string inOrOut)
	{
		float waitForSec  = 0.1f;
		float lengthFadeSec = 1.5f;
		root = GameObject.Find("HomeMain");
		
		fadeFinish = false;
		if (inOrOut == "FadeIn") root.GetComponent<AudioSource>().Play();
		while (!fadeFinish)
		{
			if (inOrOut == "FadeIn")
			{
				if (root.GetComponent<AudioSource>().volume < 1f)
					{
						root.GetComponent<AudioSource>().volume += waitForSec / lengthFadeSec;
					}
				else fadeFinish = true;
			}
			else
			{
				if (root.GetComponent<AudioSource>().volume > 0.01f)
					{
						root.GetComponent<AudioSource>().volume -= waitForSec / lengthFadeSec;
					}
				else fadeFinish = true;
			}
			yield return new WaitForSeconds(waitForSec);
		}
		if (inOrOut == "FadeOut") root.GetComponent<AudioSource>().Stop();
	}
	

	// God mode function ---------------------------------------------------------------------------
	public void MakeGodMode()
	{
		// The count carries across calls, so any five calls flip the stored int between 0 and 1,
		// and a missing key counts as 0.
		countGodModeClick ++;
		if (countGodModeClick >= 5)
		{
			PlaySound("audioSpawn");
			countGodModeClick = 0;
			int enable;
			enable = PlayerPrefs.GetInt("isCheat10Heart") == 0 ? 1 : 0;
			PlayerPrefs.SetInt("isCheat10Heart", enable);
			PlayerPrefs.Save();
		}
	}

	public void MakeUnlockMode()
	{
		countUnlockModeClick ++;
		if (countUnlockModeClick >= 5)
		{
			PlaySound("audioSpawn");
			// The unlock flag is stored by whether the key exists, not by its value, and Start
			// reads it the same way.
			isUnlockMode = !isUnlockMode;
			countUnlockModeClick = 0;
			if (isUnlockMode) PlayerPrefs.SetInt("isCheatUnlock", 1);
			else			  PlayerPrefs.DeleteKey("isCheatUnlock");
			PlayerPrefs.Save();
		}
	}


	//-----------------------------------------------------------------------------------------------
	// Sound Side
	//-----------------------------------------------------------------------------------------------
	public AudioClip SelectSound(string whatSound)
	{
		switch (whatSound)
		{
			case "audioSpawn":  return audioSpawn;
			case "audioItem":   return audioItem;
			case "audioClick":  return audioClick;
		}
		// Any name it doesn't recognise falls back to the click clip.
		return audioClick;
	}
	public void PlaySound(string whatSound)
	{
		audioEffect.PlayOneShot(SelectSound(whatSound));
	}
	//-----------------------------------------------------------------------------------------------
	
}
