/*
 * Runs a trigger zone that lets the player switch into a binocular view of the level. When the
 * player enters, a caution text fades in and then fades out 3 seconds later. Pressing the action
 * button inside the zone toggles scope mode on or off. Entering scope mode freezes the player,
 * shows the scope canvas, points the camera's follow target at the camera itself, and puts a focus
 * marker under LevelMain on each child of the level's WinItems, Jails, Containers and Keys groups.
 * Leaving restores the player and the camera target and clears LevelMain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Binoculars : MonoBehaviour{

	public Camera mainCamera;
	public GameObject canvasScope;
	public GameObject player;
	public GameObject textCaution;

	/// <summary>
	/// Set when the held action button is first seen inside the trigger and cleared once it is
	/// released, so one press toggles scope mode once instead of on every physics step.
	/// </summary>
	bool lockAction;
	/// <summary>
	/// Keeps the caution text from reappearing on each entry; only OnBecameInvisible clears it.
	/// </summary>
	bool showTextAlready;
	IEnumerator fadeText;
	public GameObject focus;
	GameObject winItems;
	GameObject containers;
	GameObject jails;
	GameObject keys;
	GameObject levelMain;

	void Awake(){		
		if(mainCamera == null){
			mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		}
		if(player == null){
			player = GameObject.Find("Player");
		}
		if(textCaution == null){
			textCaution = GameObject.Find("CanvasHUD/TextCaution").gameObject;
		}	
	}

	void Start () {
		// Group paths are built from the level number, so currentLevel 3 gives "Level3/WinItems".
		// A missing group leaves its field null, and MakeEnterScope checks for that.
		winItems = GameObject.Find("Level" + ApplicationData.currentLevel + "/WinItems");
		containers = GameObject.Find("Level" + ApplicationData.currentLevel + "/Containers");
		jails = GameObject.Find("Level" + ApplicationData.currentLevel + "/Jails");
		keys = GameObject.Find("Level" + ApplicationData.currentLevel + "/Keys");
		levelMain = GameObject.Find("LevelMain");
	}

	public void MakeExitScope(){
		player.gameObject.GetComponent<PlayerControl>().SetStatus("canMove", true);
		player.gameObject.GetComponent<PlayerHealth>().SetStatus("canDamage", true);
		player.gameObject.GetComponent<PlayerControl>().SetStatus("panCameraMode", false);
		player.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
		canvasScope.SetActive(false);
		ApplicationData.isScope = false;
		mainCamera.GetComponent<CameraFollow>().target = player;
		// Every child of LevelMain is destroyed, not just the focus markers that MakeEnterScope
		// placed there.
		foreach(Transform child in levelMain.transform) {
			GameObject.Destroy(child.gameObject);
		}
	}

	void MakeEnterScope(){
		// Cancels any pending 3-second hide and fades the caution text out at once.
		CancelInvoke ("HideText");
		HideText();
		player.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero; 
		player.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
		player.gameObject.GetComponent<PlayerControl>().SetStatus("canMove", false);
		player.gameObject.GetComponent<PlayerHealth>().SetStatus("canDamage", false);
		player.gameObject.GetComponent<PlayerControl>().SetStatus("panCameraMode", true);
		canvasScope.SetActive(true);
		ApplicationData.isScope = true;
		mainCamera.GetComponent<CameraFollow>().target = mainCamera.gameObject;			
		mainCamera.GetComponent<Camera>().orthographicSize = ApplicationData.cameraSizeForScope;
		// Win items keep the marker prefab's own colour, while markers on jails, containers and
		// keys are tinted solid red. Each marker's target is the object it was spawned on.
		if(winItems != null && winItems.transform.childCount > 0) {
			foreach(Transform child in winItems.transform){
				GameObject focusObj;
				focusObj = Instantiate(focus, child.position, Quaternion.identity) as GameObject;
				focusObj.GetComponent<Focus>().target = child.gameObject;
				focusObj.transform.parent = levelMain.transform;
			}
		}
		if(jails != null && jails.transform.childCount > 0) {
			foreach(Transform child in jails.transform){
				GameObject focusObj;
				focusObj = Instantiate(focus, child.position, Quaternion.identity) as GameObject;
				focusObj.GetComponent<Focus>().target = child.gameObject;
				focusObj.GetComponent<SpriteRenderer>().color = new Color(1.0f, 0f, 0f, 1.0f);
				focusObj.transform.parent = levelMain.transform;
			}
		}
		if(containers != null && containers.transform.childCount > 0) {
			foreach(Transform child in containers.transform){
				GameObject focusObj;
				focusObj = Instantiate(focus, child.position, Quaternion.identity) as GameObject;
				focusObj.GetComponent<SpriteRenderer>().color = new Color(1.0f, 0f, 0f, 1.0f);
				focusObj.GetComponent<Focus>().target = child.gameObject;
				focusObj.transform.parent = levelMain.transform;
			}
		}
		if(keys != null && keys.transform.childCount > 0) {
			foreach(Transform child in keys.transform){
				GameObject focusObj;
				focusObj = Instantiate(focus, child.position, Quaternion.identity) as GameObject;
				focusObj.GetComponent<SpriteRenderer>().color = new Color(1.0f, 0f, 0f, 1.0f);
				focusObj.GetComponent<Focus>().target = child.gameObject;
				focusObj.transform.parent = levelMain.transform;
			}
		}
	}

	void OnBecameInvisible() {
		showTextAlready = false;
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Player" && !showTextAlready){
			showTextAlready = true;
			textCaution.SetActive(true);
			textCaution.GetComponent<Text>().text = "Touch B button to use binoculars.";
			fadeText = FadeInOutText(textCaution.GetComponent<Text>(), "in");
			StartCoroutine(fadeText);
			// Cancelling first leaves only one pending hide, timed 3 seconds from this entry.
			CancelInvoke ("HideText");
			Invoke ("HideText", 3f);
		}
	}

	void OnTriggerStay2D(Collider2D other){
		if(other.tag == "Player"){	
			if(player.GetComponent<PlayerControl>().GetStatus("isPressAction")){
				if(lockAction == false){
					lockAction = true;
					// Whether the scope canvas is active decides if this press enters or leaves
					// scope mode.
					if(canvasScope.activeSelf == false){
						MakeEnterScope();
					}
					else{
						MakeExitScope();
					}
				}
			}
			else{				
				lockAction = false;
			}
		}
	}

	void HideText(){
		// A fade-in still running is stopped, or the two fades would cancel each other out.
		if(fadeText != null) StopCoroutine(fadeText);
		fadeText = FadeInOutText(textCaution.GetComponent<Text>(), "out");
		StartCoroutine(fadeText);
	}

	/// <summary>
	/// Steps alpha by 0.1 ten times, 0.1 s apart, so a fade takes about one second. A fade "in"
	/// goes from 0 to about 1, and a fade "out" goes from 1 to about 0. Ending below 0.5 means a
	/// fade-out ran, so the text is emptied and alpha is set to exactly 0.
	/// </summary>
	IEnumerator FadeInOutText(Text myText, string inOrOut) {
		float changeAlpha;
		if(inOrOut == "in"){
			changeAlpha = 0.1f;
			myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 0.0f);
		}
		else{ 
			changeAlpha = -0.1f;
			myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 1f);
		}
		for(int i = 0; i < 10; i++){
			myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, myText.color.a + changeAlpha);
			yield return new WaitForSeconds(0.1f);
		}
		if(myText.color.a < 0.5f){   
			textCaution.GetComponent<Text>().text = string.Empty;
			myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 0.0f);
		}
	}
}
