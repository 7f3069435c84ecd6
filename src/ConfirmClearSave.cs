/*
 * Buttons for a dialog that asks before wiping saved preferences. Cancel plays a click through
 * OptionMain and hides the dialog's parent object. DeleteAll clears every PlayerPrefs key, unmutes
 * OptionMain's two audio sources, sets the global listener volume to full, and then closes the
 * dialog through Cancel.
 */
using UnityEngine;
using System.Collections;

public class ConfirmClearSave : MonoBehaviour {
	private bool isClicked;
	private OptionMain optionMain;
	private bool fadeFinish;
	private GameObject root;

	void Start () {
		optionMain = GameObject.Find("OptionMain").GetComponent<OptionMain>();
	}
	public void Cancel() {
		optionMain.PlaySound("audioClick");
		transform.parent.gameObject.SetActive(false);
	}
	public void DeleteAll() {
		PlayerPrefs.DeleteAll();
		optionMain.audioMain.mute = false;
		optionMain.audioEffect.mute = false;
		AudioListener.volume = 1;
		Cancel();
	}
	/// <summary>
	/// Volume changes by waitForSec / lengthFadeSec, about 0.067 every 0.1 seconds, so a full fade
	/// takes about 1.5 seconds. Any argument other than "FadeIn" fades out, and only a fade out
	/// stops the source at the end.
	/// </summary>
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
