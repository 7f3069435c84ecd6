/*
 * Water volume that switches the player between walking and swimming. Start records the player's
 * gravity, mass and move speed one second in. When the player's action check enters, StartInWater
 * is scheduled; it applies swim physics, halves the main music volume and fades this object's
 * audio in. On exit the recorded values are restored and swimming stops. The music is doubled back
 * if swimming had begun, and the water audio fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Water : MonoBehaviour {

	public GameObject player;
	private float playerPreGravity;
	private float playerPreMass;
	private float playerPreMoveSpeed;
	private Rigidbody2D playerRb;
	private PlayerControl playerControl;
	//Sound
	private LevelAudio levelAudio;
	private AudioSource myAudio;
	public int secondsToFadeSound = 5;
	private bool fadeFinish;
	private IEnumerator fadeSound;
	

	private bool isInWater;

	
	void Start () {
		if(player == null){
			player = GameObject.Find("Player");
		}
		playerRb = player.GetComponent<Rigidbody2D>();
		playerControl = player.GetComponent<PlayerControl>();
		levelAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
		myAudio = GetComponent<AudioSource>();
		Invoke("SetStartPlayerProperties",1f);
	}
	void SetStartPlayerProperties(){
		playerPreGravity = playerRb.gravityScale;
		playerPreMass = playerRb.mass;
		playerPreMoveSpeed = playerControl.moveSpeed;
	}
	void StartInWater(){
		if(isInWater && playerRb != null){
			playerRb.velocity = Vector2.zero;
			playerRb.gravityScale = 1f;
			playerRb.mass = playerPreMass*5;
			playerControl.moveSpeed = playerPreMoveSpeed/2f;
			playerControl.MakeSwim(true);
			playerControl.SetStatus("isInWater", true);
			//Sound
			levelAudio.audioMain.volume *= 0.5f;
			if(fadeSound != null) StopCoroutine(fadeSound);
			fadeSound = FadeSound("FadeIn");
			StartCoroutine(fadeSound);
		}
	}
	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "PlayerCheckAction"){
			levelAudio.PlaySound("audioWaterKick");
			if(!isInWater){
				isInWater = true;
				// playerPreMass stays zero until SetStartPlayerProperties runs, so an entry at 0.3
				// s waits until 1.3 s, after the values are recorded and before they are scaled.
				if(playerPreMass > 0f){
					CancelInvoke("StartInWater");
					Invoke("StartInWater",0.2f);
				}else{
					CancelInvoke("StartInWater");
					Invoke("StartInWater",1f);
				}
			}
		}
	}
	void OnTriggerExit2D(Collider2D other) {
		if(other.tag == "PlayerCheckAction"){
			if(isInWater){
				isInWater = false;
				// This is read before the cancel: if the player left within the entry delay,
				// StartInWater never set this status, and the volume that was never halved is not
				// doubled.
				bool wasSwimming = playerControl.GetStatus("isInWater");
				CancelInvoke("StartInWater");
				playerRb.gravityScale = playerPreGravity;
				playerRb.mass = playerPreMass;
				playerControl.moveSpeed = playerPreMoveSpeed;
				playerControl.CheckGrounded(true);
				playerControl.MakeStopSwim();
				CancelInvoke("SetCheckGroundFalse");
				// Grounded checking is forced on now and turned off 0.2 s later, unless the player
				// has re-entered the water by then.
				Invoke("SetCheckGroundFalse", 0.2f);
				//Sound
				if(wasSwimming) levelAudio.audioMain.volume *= 2;
				if(fadeSound != null) StopCoroutine(fadeSound);
				fadeSound = FadeSound("FadeOut");
				StartCoroutine(fadeSound);
			}
		}
	}
	void SetCheckGroundFalse (){
		if(!isInWater){
			playerControl.CheckGrounded(false);
		}
	}
	IEnumerator FadeSound(string inOrOut){
		float waitForSec = 0.2f;
		fadeFinish = true;
		yield return new WaitForSeconds(waitForSec);
		fadeFinish = false;
		if(inOrOut == "FadeIn"){
			myAudio.Play();
		}
		while(!fadeFinish){
			//play Music
			if(inOrOut == "FadeIn"){
				if(myAudio.volume < 1){
					// Each 0.2 s step changes the volume by 0.2/secondsToFadeSound; with the
					// default 5 that is 0.04, so going from 0 to 1 takes about 25 steps, or 5 s.
					// Fading out stops at or below 0.1 and then stops playback.
					myAudio.volume += waitForSec/secondsToFadeSound;
				}else{
					fadeFinish = true;
				}
			}else{
				if(myAudio.volume > 0.1){
					myAudio.volume -= waitForSec/secondsToFadeSound;
				}else{
					fadeFinish = true;
				}
			}
			//Delay
			yield return new WaitForSeconds(waitForSec);
		}
		if(inOrOut == "FadeOut"){
			myAudio.Stop();
		}
	}
}
