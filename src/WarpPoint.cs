/*
 * One end of a paired warp. The parent's name ends in A or B, and Start finds the partner parent
 * whose name differs only in that last letter, plus its WarpPoint child and script. A player
 * staying in the trigger is moved to the partner parent's position when this end's cooldown has
 * passed. The partner's cooldown is then set so it does not send the player straight back. The
 * player, and non-kinematic CanHold, CanPull or Enemy objects, are pushed upward every physics
 * step while inside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class WarpPoint : MonoBehaviour {

	public AudioClip audioSound;
	private AudioSource myAudio;
	private string myParentName;
	private string desName;
	private GameObject desObject;
	private GameObject desWarpPoint;
	private WarpPoint desWarpPointScript;
	private float reflextDirect;
	public CameraFollow mainCameraFollow;
	public GameObject mainCamera;
	private float reflexY = 8.5f;
	private float reflexYMultiply = 1f;
	private float timeWarp;
	private float timeDelay = 2;
	private bool isLock;

	void Start () {
		myAudio = GetComponent<AudioSource>();
		if(mainCameraFollow == null){
			mainCameraFollow = GameObject.Find("Main Camera").GetComponent<CameraFollow>();
		}
		if(mainCamera == null){
			mainCamera = GameObject.Find("Main Camera");
		}
		myParentName = transform.parent.name;
		// For example, parent "TubeA" maps to "TubeB", and any name not ending in A, such as
		// "TubeB" or "TubeC", maps to its A counterpart.
		if(myParentName.Substring((myParentName.Length -1),1) == "A"){
			desName = myParentName.Substring(0,(myParentName.Length -1)) + "B";
		}else{
			desName = myParentName.Substring(0,(myParentName.Length -1)) + "A";
		}
		desObject = GameObject.Find(desName);
		desWarpPoint = desObject.transform.Find("WarpPoint").gameObject;
		desWarpPointScript = desWarpPoint.GetComponent<WarpPoint>();
	}
	public void SetTimeWarp(){
		timeWarp = Time.time + timeDelay;
	}
	void OnTriggerStay2D(Collider2D other) {
		if(other.tag == "Player"){
			if(Time.time > timeWarp){
				StartCoroutine (DelayResetCameraSpeed (other.transform));
				// Setting the partner's timeWarp two seconds ahead stops the partner from warping
				// the player back during that time.
				desWarpPointScript.SetTimeWarp();
				desObject.transform.rotation = Quaternion.Euler(0,0,0);
				desObject.GetComponent<SpriteRenderer>().sortingLayerName = "MediumObject";
				myAudio.PlayOneShot(audioSound);
			}
			// reflexYMultiply is only ever set to 1.2, so after the first player or enemy contact
			// every push, including CanHold and CanPull, uses 8.5 × 1.2 = 10.2.
			reflexYMultiply = 1.2f;
			other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0,reflexY * reflexYMultiply);
		}else if(other.tag == "CanHold" || other.tag == "CanPull" || other.tag == "Enemy"){
			if(other.gameObject.GetComponent<Rigidbody2D>() != null && 
				!other.gameObject.GetComponent<Rigidbody2D>().isKinematic){
				if(other.gameObject.GetComponent<Rigidbody2D>().velocity.x > 0){
					reflextDirect = 0.5f;
				}else{
					reflextDirect = -0.5f;
				}
				if(other.tag == "Enemy"){
					reflexYMultiply = 1.2f;
				}
				other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(
					other.gameObject.GetComponent<Rigidbody2D>().velocity.x + reflextDirect,
					reflexY * reflexYMultiply
				);
			}
		}
	}
	IEnumerator DelayResetCameraSpeed(Transform other){
		//Delay for move if two object
		if(!isLock){
			isLock = true;
			//Slow for warp point
			mainCameraFollow.SetForceSpeedFollow(5f);
			other.position = desObject.transform.position;
			//Delay
			yield return new WaitForSeconds(0.5f);
			//Normal speed
			mainCameraFollow.SetForceSpeedFollow(14f);
			//Delay for move if two object
			yield return new WaitForSeconds(0.5f);
			//Normal speed
			mainCameraFollow.SetForceSpeedFollow(0f);
			//Unlock
			isLock = false;
		}
	}
}
