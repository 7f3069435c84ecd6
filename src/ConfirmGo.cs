/*
 * Confirmation dialog for entering a level from the lobby. SetCurrentLevel stores the chosen level
 * number as text, GoLevel loads it once, and Cancel re-arms the dialog and hides it. Loading plays
 * a sound, fades the lobby music out, records the level in ApplicationData and switches scene
 * after one second. SetCurrentLevel must run before GoLevel, since the stored string is parsed as
 * an integer.
 */
using UnityEngine;
using System.Collections;

public class ConfirmGo : MonoBehaviour {
	private bool isClicked;
	private int currentWorld;
	private LobbyMain lobbyMain;
	private string currentLevel;
	private bool fadeFinish;
	private GameObject root;
	
	public void SetCurrentLevel(string stringSceneNumber) {
		currentLevel = stringSceneNumber;
	}
	void Start () {
		lobbyMain = GameObject.Find("LobbyMain").GetComponent<LobbyMain>();
	}
	public void GoLevel() {
		LoadLevel(currentLevel);
	}
	private void LoadLevel(string stringSceneNumber) {
		// isClicked ignores repeat presses until Cancel clears it, so a double click starts only
		// one fade and one scene change.
		if(!isClicked) {
			isClicked = true;
			currentWorld = ApplicationData.currentWorld;
			int sceneNumber = int.Parse(stringSceneNumber);
			lobbyMain.PlaySound("audioSpawn");
			StartCoroutine(FadeSound("FadeOut"));
			ApplicationData.currentLevel = sceneNumber;
			ApplicationData.currentWorld = currentWorld;
			// The name joins gameWorldBase + world with the part that holds the level, found by
			// rounding level / levels-per-part up. For example, base 0, world 2, level 7 and 5
			// levels per part give "Level2_2".
			string levelHaveName = "Level" + (ApplicationData.gameWorldBase + currentWorld) + "_" + (Mathf.Ceil((float)sceneNumber / (float)ApplicationData.numLevelInPartCurrentWorld));
			StartCoroutine(GoTo(levelHaveName));

		}
	}
	private IEnumerator GoTo(string stringSceneName) {
		// The one-second wait lets the click sound and part of the 1.5-second fade play before the
		// scene changes.
		yield return new WaitForSeconds(1.0f);
		ApplicationData.GoToScene(stringSceneName);
	}
	public void Cancel() {
		isClicked = false;
		lobbyMain.PlaySound("audioClick");
		transform.parent.gameObject.SetActive(false);
	}
	private IEnumerator FadeSound(string inOrOut) {
		float waitForSec = 0.1f;
		float lengthFadeSec = 1.5f;
		root = GameObject.Find("LobbyMain");
		fadeFinish = false;
		if (inOrOut == "FadeIn") root.GetComponent<AudioSource>().Play();
		while (fadeFinish == false) {
			if (inOrOut == "FadeIn"){
				if (root.GetComponent<AudioSource>().volume < 1) {
					root.GetComponent<AudioSource>().volume += waitForSec / lengthFadeSec;
				}
				else {
					fadeFinish = true;
				}
			}
			else {
				if (root.GetComponent<AudioSource>().volume > 0.01f) {
					root.GetComponent<AudioSource>().volume -= waitForSec / lengthFadeSec;
				}
				else {
					fadeFinish = true;
				}
			}
			yield return new WaitForSeconds(waitForSec);
		}
		if (inOrOut == "FadeOut") root.GetComponent<AudioSource>().Stop();
	}
}
