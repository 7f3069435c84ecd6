/*
 * Race goal flag: whichever of the player or the enemy touches it first is handled, and isAddPoint
 * blocks any later touch. A player touch awards itemPoint with sound and particles. An enemy touch
 * runs MakeLoss, which pans the camera to the flag, fades the audio and tells the enemy it won. It
 * then returns the camera to the player and, if the player still has health, stops them, sets
 * health to one and deals one damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class VictoryFlag : MonoBehaviour {

	public int itemPoint = 1;
	private bool isAddPoint;
	private LevelMain levelMainScript;
	private LevelAudio levelMainAudio;
	public Camera mainCamera;
	public GameObject player;
	public GameObject enemy;
	private bool LockCoroutine;
	
	void Start () {
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
		if(player == null){
			player = GameObject.Find("Player");
		}
		if(enemy == null){
			enemy = GameObject.Find("TukTukGirl");
		}
		if(mainCamera == null){
			mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		}
	}

	void OnTriggerEnter2D(Collider2D colliderOther) {
		if(colliderOther.tag == "Player" && !isAddPoint){
			isAddPoint = true;
			levelMainAudio.PlaySound("audioItem");
			levelMainScript.MakeItemPoint(itemPoint);
			levelMainScript.SpawnParticle(gameObject, "ParticleShinyBig", true);
		}else if(colliderOther.gameObject == enemy && !isAddPoint){
			isAddPoint = true;
			StartCoroutine (MakeLoss ());
		}
	}

	IEnumerator MakeLoss(){
		if(!LockCoroutine){
			LockCoroutine = true;
			mainCamera.GetComponent<CameraFollow> ().target = gameObject;
			levelMainAudio.FadeOutAudio (1);
			yield return new WaitForSeconds (1);

			enemy.GetComponent<EnemyRacing> ().MakeWin ();
			levelMainAudio.PlaySound("audioLoss");
			levelMainScript.SpawnParticle(gameObject, "ParticleShinyBig", true);
			yield return new WaitForSeconds (2);

			mainCamera.GetComponent<CameraFollow> ().target = player;
			yield return new WaitForSeconds (1);
			
			// This skips the defeat sequence if the player already reached zero health during the
			// four seconds of waiting.
			if(player.GetComponent<PlayerHealth>().currentHealth > 0){
				player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
				player.GetComponent<PlayerControl> ().SetStatus ("canMove", false);
				player.GetComponent<PlayerHealth> ().currentHealth = 1;
				player.GetComponent<PlayerHealth> ().AddDamage (1, gameObject);
			}
			LockCoroutine = false;
		}
	}
}
