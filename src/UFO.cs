/*
 * Steers a flying enemy toward the player each physics step, using per-axis random speed factors.
 * It moves at full speed while the player is inside a rectangle around it and at a fifth of that
 * speed otherwise. A collision, or coming within half a unit on either axis, starts a "lazy" mode
 * that keeps the current heading until DelayLazy clears it and rerolls the speed factors. With
 * stopOnInvisible set, it starts disabled, enables on becoming visible, and disables five seconds
 * after leaving view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UFO : MonoBehaviour {

	public bool stopOnInvisible = true;
	public float moveForceX = 2;
	public float moveForceY = 2;
	private float minYPos;
	private float maxYPos;

	private float iDirectX;
	private float iDirectY;
	private float seeingLengthX = 8;
	private float seeingLengthY = 5;
	private bool isSeeing;
	private bool isLazyMove;
	private bool LockCoroutine;
	private bool isEnable = true;
	private bool isPlayerOnRight;
	private bool isPlayerOnAbove;
	private float delayLazyTime = 0.2f;
	private Vector2 lastSeePos;
	private GameObject target;
	private float ranValX;
	private float ranValY;

	void Start () {
		iDirectX = 1;
		// Vertical starting direction is a random plus or minus 1, but FixedUpdate overwrites both
		// directions on every non-lazy step.
		iDirectY = Random.value > 0.5? 1 : -1;
		ranValX = Random.Range(0.5f, 1.0f);
		ranValY = Random.Range(0.5f, 1.0f);
		if(target == null){
			target = GameObject.Find("Player");
		}
		if(stopOnInvisible){
			isEnable = false;
		}
	}

	//use FixedUpdate if need non-jitter camera
	void FixedUpdate () {
		// Lazy movement runs even while disabled, so a bump that happens off screen still finishes
		// its drift.
		if(isEnable || isLazyMove){
			//Set direct
			CheckIsInSeeArea();
			if(!isLazyMove){
				if(isSeeing){
					iDirectX = isPlayerOnRight? 1 :-1;
					iDirectY = isPlayerOnAbove? 1 :-1;
				}else{
					// Outside the see area it still creeps toward the player: with ranValX 0.75
					// and moveForceX 2 it moves 0.3 units per second instead of 1.5.
					iDirectX = isPlayerOnRight? 0.2f :-0.2f;
					iDirectY = isPlayerOnAbove? 0.2f :-0.2f;
				}
			}
			transform.position = new Vector2 (
				transform.position.x + iDirectX*ranValX*moveForceX*Time.deltaTime,
				transform.position.y + iDirectY*ranValY*moveForceY*Time.deltaTime
			);
		}
	}

	IEnumerator DelayLazy(float nTime){
		// LockCoroutine turns overlapping calls into no-ops, so the first call's wait alone
		// decides when lazy mode ends and the speed factors are rerolled.
		if(!LockCoroutine){
			ranValX = Random.Range(0.5f, 1.0f);
			ranValY = Random.Range(0.5f, 1.0f);
			LockCoroutine = true;
			yield return new WaitForSeconds(nTime);
			LockCoroutine = false;
			isLazyMove = false;
		}
	}

	void MakeDisable(){
		isEnable = false;
	}
	//Activate Inactivate on screen
	void OnBecameInvisible(){
		if(stopOnInvisible){
			Invoke("MakeDisable", 5.0f);
		}
	}
	void OnBecameVisible(){
		CancelInvoke("MakeDisable");
		isEnable = true;
	}
	void OnCollisionEnter2D(Collision2D other) {
		if(transform.position.x <= other.transform.position.x){
			iDirectX = -1;
			isLazyMove = true;
		}
		// On equal x both tests pass and this later one wins, leaving iDirectX at 1; the y tests
		// behave the same way.
		if(transform.position.x >= other.transform.position.x){
			iDirectX = 1;
			isLazyMove = true;
		}
		if(transform.position.y <= other.transform.position.y){
			iDirectY = -1;
			isLazyMove = true;
		}
		if(transform.position.y >= other.transform.position.y){
			iDirectY = 1;
			isLazyMove = true;
		}
		StartCoroutine(DelayLazy(1.0f));
	}
	private void CheckIsInSeeArea () {
		//Distance 
		float minXDistance = transform.position.x - seeingLengthX;
		float maxXDistance = transform.position.x + seeingLengthX;
		float minYDistance = transform.position.y - seeingLengthY;
		float maxYDistance = transform.position.y + seeingLengthY;
		//Check
		if(target.transform.position.x > minXDistance && 
		target.transform.position.x < maxXDistance && 
		target.transform.position.y > minYDistance && 
		target.transform.position.y < maxYDistance){
			isSeeing = true;
			isPlayerOnRight = transform.position.x > target.transform.position.x? false : true;
			isPlayerOnAbove = transform.position.y > target.transform.position.y? false : true;
			// Being close on either axis, not both, is enough to keep the current heading for
			// delayLazyTime (0.2 s) instead of re-aiming each step.
			if(Mathf.Abs(transform.position.x - target.transform.position.x) < 0.5f || 
			Mathf.Abs(transform.position.y - target.transform.position.y) < 0.5f){
				isLazyMove = true;
				StartCoroutine(DelayLazy(delayLazyTime));
			}
		}else{
			isSeeing = false;
		}
	}
}
