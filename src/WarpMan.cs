/*
 * Enemy that teleports through up to four scene points named WarpPoint1 to WarpPoint4, one per
 * health change. Start sets things up only when WarpPoint1 exists, then calls SetEnable two
 * seconds later to record the starting health. Update compares the current health with the last
 * seen value and starts Warp on any change while health is above zero. Warp freezes the player,
 * moves this object to the next point with the camera following it, then gives camera and control
 * back. After the fourth warp the health watch is switched off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class WarpMan : MonoBehaviour {

	private int toPoint;
	private LevelMain levelMainScript;
	private LevelAudio levelMainAudio;
	private GameObject warpPoint1;
	private GameObject warpPoint2;
	private GameObject warpPoint3;
	private GameObject warpPoint4;
	public Camera mainCamera;
	public CameraFollow mainCameraFollow;
	public GameObject player;
	private bool LockCoroutine;
	private EnemyHealth myHealth;
	private float preHealth;
	private float currentHealth;
	private bool isEnable;

	void Start () {
		warpPoint1 = GameObject.Find("WarpPoint1");
		if(warpPoint1 != null){
			warpPoint2 = GameObject.Find("WarpPoint2");
			warpPoint3 = GameObject.Find("WarpPoint3");
			warpPoint4 = GameObject.Find("WarpPoint4");
			levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
			levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
			if(player == null){
				player = GameObject.Find("Player");
			}
			if(mainCameraFollow == null){
				mainCameraFollow = GameObject.Find("Main Camera").GetComponent<CameraFollow>();
			}
			if(mainCamera == null){
				mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
			}
			// Without WarpPoint1 this never runs, so isEnable stays false and Update does nothing.
			Invoke("SetEnable",2);
		}
	}

	void SetEnable(){
		myHealth = GetComponent<EnemyHealth>();
		preHealth = myHealth.GetCurrentHealth();
		currentHealth = preHealth;
		isEnable = true;
	}

	void Update () {
		if(isEnable){
			currentHealth = myHealth.GetCurrentHealth();
			// preHealth updates even while a warp is running, so a hit during a warp is absorbed:
			// Warp returns at once because of LockCoroutine, and toPoint is not advanced.
			if(currentHealth > 0 && preHealth != currentHealth){
				preHealth = currentHealth;
				StartCoroutine (Warp ());
			}
		}
	}

	IEnumerator Warp(){
		if(!LockCoroutine){
			LockCoroutine = true;
			// toPoint advances before the delays, so the first warp uses WarpPoint1, the second
			// WarpPoint2, and so on.
			toPoint ++;
			yield return new WaitForSeconds(0.4f);
			levelMainScript.SpawnParticle(gameObject, "ParticleShiny", true);
			player.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			player.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
			player.gameObject.GetComponent<PlayerControl> ().SetStatus ("canMove", false);
			player.gameObject.GetComponent<PlayerHealth> ().SetStatus ("canDamage", false);
			yield return new WaitForSeconds(0.4f);
			levelMainAudio.PlaySound("audioWarp");
			// The camera speed is set at each stage through SetForceSpeedFollow, and the 5, 14, 0
			// sequence repeats after the camera returns to the player.
			mainCameraFollow.SetForceSpeedFollow(5f);
			switch (toPoint) {
			case 1:
				transform.position = warpPoint1.transform.position;
				mainCamera.GetComponent<CameraFollow> ().target = warpPoint1;
				break;
			case 2:
				transform.position = warpPoint2.transform.position;
				mainCamera.GetComponent<CameraFollow> ().target = warpPoint2;
				break;
			case 3:
				transform.position = warpPoint3.transform.position;
				mainCamera.GetComponent<CameraFollow> ().target = warpPoint3;
				break;
			case 4:
				transform.position = warpPoint4.transform.position;
				mainCamera.GetComponent<CameraFollow> ().target = warpPoint4;
				break;
			}
			yield return new WaitForSeconds(0.4f);
			mainCameraFollow.SetForceSpeedFollow(14f);
			yield return new WaitForSeconds(0.4f);
			mainCameraFollow.SetForceSpeedFollow(0f);
			yield return new WaitForSeconds(0.4f);
			mainCameraFollow.SetForceSpeedFollow(5f);
			mainCamera.GetComponent<CameraFollow> ().target = player;
			player.gameObject.GetComponent<PlayerControl> ().SetStatus ("canMove", true);
			player.gameObject.GetComponent<PlayerHealth> ().SetStatus ("canDamage", true);
			// Counting the waits, the player is frozen and cannot take damage from 0.4 s to 2.0 s
			// after the warp starts, which is 1.6 s in all.
			player.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
			yield return new WaitForSeconds(0.4f);
			mainCameraFollow.SetForceSpeedFollow(14f);
			yield return new WaitForSeconds(0.4f);
			mainCameraFollow.SetForceSpeedFollow(0f);
			if(toPoint >= 4){
				isEnable = false;
			}
			LockCoroutine = false;
		}
	}
}
