/*
 * Tube that changes while the player's attack check overlaps it, as long as it has no LockTube
 * child. Entering sets the sorting layer, untags PipeWheel and raises mass to 1000. Exiting
 * schedules ResetSpLayer one second later, which restores the values saved in Start only if more
 * than a second has passed since the last entry. A free CanHold object entering makes the sprite
 * flash yellow, and a PlatformJumpThrough overlap raises the WarpPoint child by one unit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WarpTube : MonoBehaviour {

	private SpriteRenderer mySR;
	private Rigidbody2D myRb;
	private string spLayerBegin;
	private float timeNextReset;
	private Transform lockChild;
	private LevelAudio levelMainAudio;
	private GameObject warpPoint;
	private float timeJustMoveWarpPoint;
	private float startMass;
	private string wheelTag;
	private Transform pipeWheel;
	private bool isFlashed;

	void Start () {
		mySR = GetComponent<SpriteRenderer>();
		myRb = GetComponent<Rigidbody2D>();
		startMass = myRb.mass;
		spLayerBegin = mySR.sortingLayerName;
		lockChild = transform.Find("LockTube");
		levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
		warpPoint = transform.Find("WarpPoint").gameObject;
		pipeWheel = transform.Find("PipeWheel");
		wheelTag = pipeWheel.tag;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "PlayerCheckAttack"){
			// lockChild is looked up once in Start; Unity's null comparison also becomes true
			// after that child is destroyed, which unlocks the tube.
			if(lockChild == null){
				CancelInvoke("ResetSpLayer");
				mySR.sortingLayerName = "MediumObject";
				pipeWheel.tag = "Untagged";
				myRb.mass = 1000f;
				timeNextReset = Time.time + 1;
			}
		}else if(other.tag == "CanHold"){
			if(other.gameObject.GetComponent<Rigidbody2D>() != null && 
				!other.gameObject.GetComponent<Rigidbody2D>().isKinematic){
					StartCoroutine (MakeFlash ());
			}
		}
		if(other.tag == "PlatformJumpThrough"){
			timeJustMoveWarpPoint = Time.time;
			warpPoint.transform.localPosition = new Vector2(warpPoint.transform.localPosition.x, warpPoint.transform.localPosition.y + 1);
		}
	}
	void OnTriggerExit2D(Collider2D other) {
		if(other.tag == "PlayerCheckAttack" && lockChild == null){
			CancelInvoke("ResetSpLayer");
			Invoke("ResetSpLayer", 1);
		}
		// The warp point is lowered only if more than a second has passed since it was raised, so
		// an exit within that second leaves it raised.
		if(other.tag == "PlatformJumpThrough" && timeJustMoveWarpPoint+ 1 < Time.time){
			warpPoint.transform.localPosition = new Vector2(warpPoint.transform.localPosition.x, warpPoint.transform.localPosition.y - 1);
		}
	}
	void ResetSpLayer(){
		if(timeNextReset < Time.time){
			mySR.sortingLayerName = spLayerBegin;
			pipeWheel.tag = wheelTag;
			myRb.mass = startMass;
		}
	}
	IEnumerator MakeFlash(){
		// isFlashed drops overlapping requests; one flash lasts about 0.3 s.
		if(!isFlashed){
			levelMainAudio.PlaySound("audioReflex");
			isFlashed = true;
			mySR.color = new Color (1f, 1f, 0f, 1f);
			yield return new WaitForSeconds (0.1f);
			mySR.color = new Color (1f, 1f, 1f, 1f);
			yield return new WaitForSeconds (0.1f);
			mySR.color = new Color (1f, 1f, 0f, 1f);
			yield return new WaitForSeconds (0.1f);
			mySR.color = new Color (1f, 1f, 1f, 1f);
			isFlashed = false;
		}
	}
}
