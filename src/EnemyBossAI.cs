/*
 * Drives a boss enemy that patrols, chases the player, jumps and attacks. Update runs ground,
 * ledge and wall linecasts and sets the Animator's fall, jump and walk flags from them.
 * FixedUpdate chooses a direction and starts DelayJump, a coroutine guarded by LockCoroutine,
 * which handles the jump, landing, pause and attack in that order. An attack starts in
 * MakeActionStart and sets "toAction"; the attack animation then calls MakeAction, which spawns
 * objects and queues MakeActionRepeat until the shot count runs out. Once EnemyHealth reports
 * death, Escape removes the colliders, shuffles the boss and destroys it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class EnemyBossAI : MonoBehaviour {

	/// <summary>
	/// When true, Start leaves the boss disabled until it becomes visible, and it is disabled again
	/// 5 seconds after leaving view.
	/// </summary>
	public bool stopOnInvisible = true;
	//Main
	bool isEnable = true;
	public bool facingRightOnStart;
	Animator enemyAnimator;
	
	//Move	
	public float moveForceX = 400;
	public float moveForceY = 130;
	/// <summary>
	/// Counts normal jumps since the last big one; MakeJump compares it with bigJumpTime.
	/// </summary>
	int bigJumpCount;
	public int bigJumpTime;
	/// <summary>
	/// Random factor in [0.8, 1], refreshed every FixedUpdate, that scales walk speed, jump force
	/// and projectile speed.
	/// </summary>
	float ranVal;

	//Check 
	public float seeingLengthX = 15f;
	public float seeingLengthY = 7f;
	/// <summary>
	/// +1 or -1, multiplied with iDirect when setting localScale.x so the sprite faces its movement
	/// whichever way it was drawn. E.g. a sprite drawn facing left (-1) moving right (iDirect 1)
	/// gets scale x = -|x|.
	/// </summary>
	int facingRightOnStartValue;
	/// <summary>
	/// Current heading, +1 right or -1 left; it also decides which side the ledge and wall
	/// linecasts probe.
	/// </summary>
	int iDirect;
	bool isGroundAhead;
	bool isGrounded;
	bool isBlocked;
	bool isDead;
	/// <summary>
	/// Set in the inspector as chances, then turned by Start into thresholds that Random.value must
	/// exceed: 0.3 becomes 0.7, which passes about 30% of the time.
	/// </summary>
	public float jumpChanceRandom = 1f;
	public float actionChanceRandom = 1f;
	public float waitTimeAfterJump = 1;
	public float waitTimeAfterAction = 1;
	public float waitTimeAfterSubAction = 1;
	bool isActionFinish;
	bool isInJumping;
	bool isSeeing;
	bool isPlayerOnRight;
	/// <summary>
	/// Lets only one DelayJump body run at a time; the extra StartCoroutine calls made every
	/// physics step return at once.
	/// </summary>
	bool LockCoroutine;

	//Action
	bool isMotionEnable = true;
	bool isAIEnable = true;
	int actionTime;
	/// <summary>
	/// Flips between 1 and -1 after each attack round to alternate shootObject and shootObject2.
	/// </summary>
	int shootSelect = 1;
	public GameObject shootObject;
	public GameObject shootObject2;
	public GameObject juggling;
	public GameObject shinyObject;
	public float shootSpeed = 10;
	public float juggligLenght = 4;
	bool haveShootObject1;
	bool haveShootObject2;
	bool haveShinyObject;

	//Audio
	public AudioClip audioShoot;
	public AudioClip audioShiny;
	AudioSource audioSoruce;
	bool haveAudioShoot;
	bool haveAudioShiny;
	bool isSoundBossReady;


	//Extenal
	public int numberActionPerActionTime = 1;
	public int numberActionPerActionTime2 = 1;

	float myHalfWidth;
	float myHalfHeight;
	GameObject target;
	Transform spawnPointTrans;
	Rigidbody2D enemyRb;
	bool isHaveJuggling;
	bool isEscape;

	/// <summary>
	/// Time before which MakeMoveH ignores calls while alive, so velocity and facing change at most
	/// once per delayFlipTimeVal seconds.
	/// </summary>
	float delayFlipTime;
	float delayFlipTimeVal = 1f;

	void Awake(){
		enemyAnimator = GetComponent<Animator> ();
		audioSoruce = GetComponent<AudioSource> ();
		facingRightOnStartValue = (facingRightOnStart == true ? 1 : -1);
		iDirect = facingRightOnStartValue;
		// Found by name; CheckIsInSeeArea and MakeActionRepeat read its position.
		if (target == null)	target = GameObject.Find ("Player");
		spawnPointTrans = transform.Find ("SpawnPoint");
		enemyRb = GetComponent<Rigidbody2D>();
	}

	void Start () {
		jumpChanceRandom = 1 - jumpChanceRandom;
		actionChanceRandom = 1 - actionChanceRandom;
		SpriteRenderer mySpriteRender = GetComponent<SpriteRenderer> ();
		// Half sizes used to place the feet and front linecasts and the jump-through trigger.
		myHalfWidth = mySpriteRender.bounds.extents.x;
		myHalfHeight = mySpriteRender.bounds.extents.y;
		if (shootObject != null) haveShootObject1 = true;
		if (shootObject2 != null) haveShootObject2 = true;
		if (shinyObject != null) haveShinyObject = true;
		if (audioShoot != null) haveAudioShoot = true;
		if (audioShiny != null) haveAudioShiny = true;
		// Must run after myHalfHeight is set, because that value places the trigger at the feet.
		MakeJumpThrough();
		if (stopOnInvisible == true) isEnable = false;
	}

	/// <summary>
	/// Adds a child with a thin trigger box (0.5 by 0.03) at the boss's feet and a
	/// BossPlatformJumpThrough component.
	/// </summary>
	void MakeJumpThrough(){
		//Add GroundCheck, BoxCollider2D, JumpThroughScript toward Object
		GameObject gameObjectCheckGround = new GameObject("ObjectCheckGroundedJumpThrough");
		gameObjectCheckGround.transform.parent = this.gameObject.transform;
		gameObjectCheckGround.transform.position = this.gameObject.transform.position;
		BoxCollider2D colliderCheckGround = gameObjectCheckGround.AddComponent<BoxCollider2D>();
		colliderCheckGround.isTrigger = true;
		colliderCheckGround.offset = new Vector2(0,-myHalfHeight);
		colliderCheckGround.size = new Vector2(0.5f,0.03f);
		gameObjectCheckGround.AddComponent<BossPlatformJumpThrough>();
	}

	/// <summary>
	/// Spawns four juggling copies at juggligLenght above, below, right and left of a new holder
	/// object, and gives the holder a Juggling component targeting this boss.
	/// </summary>
	void MakeJuggling(){
		GameObject jugglingParent = new GameObject("jugglingParent");
		GameObject jug1 = (GameObject) Instantiate(juggling,this.transform.position, Quaternion.identity);
		jug1.transform.parent = jugglingParent.transform;
		GameObject jug2 = (GameObject) Instantiate(juggling,this.transform.position, Quaternion.identity);
		jug2.transform.parent = jugglingParent.transform;
		GameObject jug3 = (GameObject) Instantiate(juggling,this.transform.position, Quaternion.identity);
		jug3.transform.parent = jugglingParent.transform;
		GameObject jug4 = (GameObject) Instantiate(juggling,this.transform.position, Quaternion.identity);
		jug4.transform.parent = jugglingParent.transform;
		jug1.transform.localPosition = new Vector2(0,juggligLenght);
		jug2.transform.localPosition = new Vector2(0,-juggligLenght);
		jug3.transform.localPosition = new Vector2(juggligLenght,0);
		jug4.transform.localPosition = new Vector2(-juggligLenght,0);
		jugglingParent.AddComponent<Juggling>();
		jugglingParent.GetComponent<Juggling>().SetTarget(this.gameObject);
	}

	public void SetAnimatorBool(string name, bool value){
		enemyAnimator.SetBool (name, value);
	}

	void Update () {	
		// Also runs while the AI is switched off through SetAIEnable(false), whatever isEnable is.
		if (isEnable == true || isAIEnable == false) {
			CheckGroundedBlocked ();
			if (isDead == false)
				CheckIsDead ();
			// No ground ahead: fall below -2 vertical speed, jump above 0.05; in between both
			// flags keep their values.
			if (isGroundAhead == false) {
				if (GetComponent<Rigidbody2D>().velocity.y < -2) {
					enemyAnimator.SetBool ("toFall", true);
					enemyAnimator.SetBool ("toJump", false);
				} else if (GetComponent<Rigidbody2D>().velocity.y > 0.05f) {
					enemyAnimator.SetBool ("toFall", false);
					enemyAnimator.SetBool ("toJump", true);
				}
			}  else if (isGrounded == true) {		
				enemyAnimator.SetBool ("toFall", false);
				// toJump clears only once vertical speed has settled within ±0.1.
				if (enemyRb.velocity.y <= 0.1f) if (enemyRb.velocity.y >= -0.1f) enemyAnimator.SetBool ("toJump", false);
				// Walk state is left alone during a jump; horizontal speed within ±0.1 counts as
				// standing.
				if (isInJumping == false) {
					if (enemyRb.velocity.x <= 0.1f && enemyRb.velocity.x >= -0.1f) { // Not Move
						enemyAnimator.SetBool ("toWalk", false);	
					} else { // Moving				
						enemyAnimator.SetBool ("toWalk", true);
					}
				}
			}
		}
	}

	void FixedUpdate () {
		if (isEnable == true || isAIEnable == false) {
			ranVal = Random.Range(0.8f,1f);
			if (isMotionEnable == true && isAIEnable == true) {		
				CheckIsInSeeArea ();
				if (isSeeing == true) {
					// Keeps the current heading during a jump; otherwise turns toward the player.
					if(isInJumping == false) iDirect = (isPlayerOnRight == true ? 1 : -1 );
					if (isGroundAhead == false || isBlocked == true) StartCoroutine (DelayJump ());
				} else {
					// Not seeing the player: reverse at a ledge or wall, then try to jump.
					if (isGroundAhead == false || isBlocked == true ) {
						iDirect *= -1;
						StartCoroutine (DelayJump ());
					}
				}
				// Called every step, but delayFlipTime throttles it.
				MakeMoveH (iDirect);
			}
		}
	}

	void CheckIsDead(){
		if ((GetComponent<EnemyHealth> () != null) && GetComponent<EnemyHealth> ().GetStatus ("isDead")) {
			enemyAnimator.SetBool ("toFall", false);
			enemyAnimator.SetBool ("toJump", false);
			enemyAnimator.SetBool ("toDead", true);
			isDead = true;
			isEnable = false;
			// isDead stops repeat calls here; Escape's isEscape guard makes any second start a
			// no-op.
			enemyRb.velocity=Vector2.zero;
			StartCoroutine (Escape ());
		}
	}

	IEnumerator Escape(){
		if (isEscape == false) {
			isEscape = true;
			yield return new WaitForSeconds (2);
			// Kinematic with no colliders, the boss stops falling and colliding. MakeMoveH still
			// sets velocity because isDead skips the throttle. Four flips return it to its heading
			// before death.
			enemyRb.isKinematic = true;
			foreach (Collider2D collider in GetComponents<Collider2D>())
				Destroy (collider);
			enemyAnimator.SetBool ("toDead", false);
			enemyAnimator.SetBool ("toWalk", true);
			for (int x = 0; x < 4; x++) {
				iDirect *= -1;
				MakeMoveH (iDirect);
				yield return new WaitForSeconds(0.3f);
			}
			moveForceX *= 1.5f;
			yield return new WaitForSeconds(5);
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Sequence: optional jump, wait for landing, stand still, optional attack, then release the
	/// lock and motion.
	/// </summary>
	IEnumerator DelayJump(){
		if (LockCoroutine == false) {
			LockCoroutine = true;
			if (isBlocked == true)
				isMotionEnable = false;
			// The jump happens on the random roll or is forced by a wall or ledge, but only from
			// the ground.
			if (Random.value > jumpChanceRandom || isBlocked == true || isGroundAhead == false) {
				if (isGrounded == true) {
					MakeJump ();
					isInJumping = true;
					yield return new WaitForSeconds (0.5f);
					if (isBlocked == false)
						isMotionEnable = true;
					// Holds until the boss stops rising.
					while (enemyRb.velocity.y > 0) 
						yield return new WaitForSeconds (0.1f);
				} 	
			}
			int i = 0;
			CheckGroundedBlocked ();
			// Polls up to 10 times at 0.2 s, so it gives up on landing after about 2 seconds.
			while (isGrounded == false && i < 10) {
				i++;
				yield return new WaitForSeconds (0.2f);
				CheckGroundedBlocked ();
			}
			isInJumping = false;
			// Stops and stands for waitTimeAfterJump before possibly attacking.
			isMotionEnable = false;
			enemyRb.velocity = Vector2.zero;
			yield return new WaitForSeconds(waitTimeAfterJump);
			if (Random.value > actionChanceRandom) {
				MakeActionStart();
				int j = 0;
				// Waits up to 20 × 0.2 = 4 seconds for MakeActionStop to mark the round finished.
				while (isActionFinish == false && j < 20){
					yield return new WaitForSeconds (0.2f);
					j++;
				}
				yield return new WaitForSeconds(waitTimeAfterAction);
			}
			isMotionEnable = true;
			LockCoroutine = false;
		}
	}

	public void MakeJump(){
		// Every (bigJumpTime + 1)th jump is 1.2 times stronger. With bigJumpTime 3, three normal
		// jumps raise the count to 3, then the fourth is big and resets it. 0 disables big jumps.
		if (bigJumpTime > 0 && bigJumpTime <= bigJumpCount) {
			bigJumpCount = 0;
			enemyRb.AddForce (new Vector2 (0, ranVal * moveForceY * 1.2f), ForceMode2D.Impulse);
		} else {
			bigJumpCount++;
			enemyRb.AddForce (new Vector2 (0, ranVal * moveForceY), ForceMode2D.Impulse);
		}
	}


	/// <summary>
	/// Turns toward the player if seen, stops, and starts the attack animation, which calls
	/// MakeAction.
	/// </summary>
	void MakeActionRepeat(){
		if (isAIEnable == true) {
			if (isSeeing == true) {
				isPlayerOnRight = (transform.position.x > target.transform.position.x ? false : true);
				iDirect = (isPlayerOnRight == true ? 1 : -1 );
			}
			transform.localScale = new Vector3 (iDirect * facingRightOnStartValue * Mathf.Abs (transform.localScale.x), transform.localScale.y, transform.localScale.z);
		}
		enemyRb.velocity = Vector2.zero;
		enemyAnimator.SetBool ("toAction",true);
	}

	public void MakeActionStart(){
		actionTime = shootSelect == 1 ? numberActionPerActionTime : numberActionPerActionTime2;
		// Once set to 0 it stays 0 for this instance, so later rounds also use looping sound.
		if (actionTime > 50) waitTimeAfterSubAction = 0; // For Loop
		isActionFinish = false;
		MakeActionRepeat ();
	}
	
	public void MakeActionStop(){
		isActionFinish = true;		
		actionTime = 0;
		// Ends the loop; the current clip plays out.
		if (audioSoruce.loop == true) audioSoruce.loop = false;
	}

	public void MakeAction(){ //Call From Animation
		if (haveShootObject1 && numberActionPerActionTime < 50) {
			GameObject instantiatedShootObject;
			if (haveShootObject2 == true) {
				if (shootSelect == 1) {
					instantiatedShootObject = (GameObject)Instantiate (shootObject, spawnPointTrans.position, transform.rotation);
				} else {
					instantiatedShootObject = (GameObject)Instantiate (shootObject2, spawnPointTrans.position, transform.rotation);
				}
			} else {
				instantiatedShootObject = (GameObject)Instantiate (shootObject, spawnPointTrans.position, transform.rotation);
			}
			
			// Spawn point offset from the boss centre, not normalized, so projectile speed grows
			// with that distance. E.g. an offset (1.5, 0), shootSpeed 10 and ranVal 0.9 give
			// velocity (13.5, 0).
			Vector2 shootDerection = spawnPointTrans.position - transform.position;		
			instantiatedShootObject.transform.localScale = new Vector3 (iDirect * facingRightOnStartValue * Mathf.Abs (instantiatedShootObject.transform.localScale.x), instantiatedShootObject.transform.localScale.y, instantiatedShootObject.transform.localScale.z);
			if (instantiatedShootObject.GetComponent<Rigidbody2D>() != null) instantiatedShootObject.GetComponent<Rigidbody2D>().velocity = shootDerection * shootSpeed * ranVal;
			if (haveAudioShoot == true) {
				// With under 0.1 s between shots, one looping clip replaces a one-shot per shot.
				if (waitTimeAfterSubAction < 0.1f) {
					if (audioSoruce.isPlaying == false) {
						audioSoruce.clip = audioShoot;
						audioSoruce.loop = true;
						audioSoruce.Play ();
					}
				} else {
					audioSoruce.PlayOneShot (audioShoot);
				}
			}
		}
		if (haveShinyObject) {
			Instantiate(shinyObject,spawnPointTrans.position,Quaternion.identity);
			if (haveAudioShiny == true) {
				if (waitTimeAfterSubAction < 0.1f) {
					if (audioSoruce.isPlaying == false) {
						audioSoruce.clip = audioShiny;
						audioSoruce.loop = true;
						audioSoruce.Play ();
					}
				} else {
					audioSoruce.PlayOneShot (audioShiny);
				}
			}
		}
		enemyAnimator.SetBool ("toAction", false);
		enemyAnimator.SetBool ("toWalk", false);
		// Starting from 3: 2 and 1 queue another shot, 0 ends the round, so three shots fire.
		actionTime--;
		if (actionTime > 0 && isActionFinish == false) {
			Invoke ("MakeActionRepeat", waitTimeAfterSubAction);
		} else {
			// Alternates projectile sets only when the second count is positive.
			if (numberActionPerActionTime2 > 0) shootSelect *= -1;
			MakeActionStop();
		}
	}

	public void SetAIEnable(bool how){
		isAIEnable = how;
	}

	public void MakeMoveH(float inputH){
		// isDead bypasses the throttle so Escape's 0.3 s flips take effect.
		if (Time.time > delayFlipTime || isDead == true) {
			delayFlipTime = Time.time + delayFlipTimeVal;
			if(inputH != 0) iDirect = Mathf.FloorToInt (inputH);
			// With moveForceX 400, ranVal 0.9 and a 0.02 s step, x speed is 7.2; vertical speed is
			// kept so the boss can still fall.
			enemyRb.velocity = new Vector2 (inputH  * ranVal * moveForceX * Time.deltaTime, enemyRb.velocity.y); // Allow Falling Speed	
			//Flip facing	
			transform.localScale = new Vector3 (iDirect * facingRightOnStartValue * Mathf.Abs (transform.localScale.x), transform.localScale.y, transform.localScale.z);
		}
	}

	/// <summary>
	/// Same as MakeMoveH without the throttle, for scripted movement.
	/// </summary>
	public void MakeMoveHCutScene(float inputH) {	
		if(inputH != 0) iDirect = Mathf.FloorToInt (inputH);		
		enemyRb.velocity = new Vector2 (inputH  * ranVal * moveForceX * Time.deltaTime, enemyRb.velocity.y); // Allow Falling Speed
		//Flip facing	
		transform.localScale = new Vector3 (iDirect * facingRightOnStartValue * Mathf.Abs(transform.localScale.x),transform.localScale.y,transform.localScale.z);
	}

	/// <summary>
	/// The view box reaches seeingLengthX to each side, seeingLengthY above, but only half that
	/// below: with 15 and 7, x ±15 and y from -3.5 to +7.
	/// </summary>
	void CheckIsInSeeArea(){
		float leftSeeX = transform.position.x - seeingLengthX;
		float rightSeeX = transform.position.x + seeingLengthX;
		float bottomSeeY = transform.position.y - seeingLengthY/2;
		float topSeeY = transform.position.y + seeingLengthY;
		if (target.transform.position.x > leftSeeX && target.transform.position.x < rightSeeX && target.transform.position.y > bottomSeeY && target.transform.position.y < topSeeY) {
			isSeeing = true;
			isPlayerOnRight = (transform.position.x > target.transform.position.x ? false : true);
			// Within 5 units horizontally, motion stops and DelayJump starts; if it is already
			// running, the lock keeps it to one.
			if(Mathf.Abs(transform.position.x - target.transform.position.x) < 5){
				isMotionEnable = false;
				StartCoroutine (DelayJump ());
			}
			// On first sighting only: juggling appears after 2 s and the level music switches to
			// "audioBoss".
			if (isHaveJuggling == false) {
				isHaveJuggling = true;
				if (juggling != null)
					Invoke ("MakeJuggling", 2); 
				if (isSoundBossReady == false) {
					LevelAudio levelAudioScript = GameObject.Find ("LevelMain").GetComponent<LevelAudio> ();
					isSoundBossReady = true;
					if (levelAudioScript.GetStatus ("isInPlaySoundIntime") == true) {
						levelAudioScript.ChangeSoundAfterSoundIntime ("audioBoss");
					} else {
						levelAudioScript.PlaySoundLoop ("audioBoss");
					}
				}
			}
		} else {
			isSeeing = false;
		}
	}

	void CheckGroundedBlocked(){
		//Check Grounded
		Vector2 lineCastPosGround = new Vector2 (transform.position.x + 0.3f, transform.position.y - myHalfHeight - 0.05f);
		Vector2 lineCastPosGround2 = new Vector2 (transform.position.x - 0.3f, transform.position.y - myHalfHeight - 0.05f);
		isGrounded = Physics2D.Linecast(lineCastPosGround, lineCastPosGround2);
		//Check ColliderUnderNext
		Vector2 lineCastPosWillGround = new Vector2 (transform.position.x + (myHalfWidth) * iDirect, transform.position.y - (myHalfHeight) - 0.1f);
		Vector2 lineCastPosWillGround2 = new Vector2 (transform.position.x + (myHalfWidth + 0.1f) * iDirect, transform.position.y - (myHalfHeight) - 0.1f);
		isGroundAhead = Physics2D.Linecast (lineCastPosWillGround, lineCastPosWillGround2);
		//Check Collider Left Right
		Vector2 lineCastPosLeftRight = new Vector2 (transform.position.x + (myHalfWidth + 0.2f) * iDirect, transform.position.y - (myHalfHeight) + 1f);
		Vector2 lineCastPosLeftRight2 = new Vector2 (transform.position.x + (myHalfWidth + 0.2f) * iDirect, transform.position.y + myHalfHeight);
		isBlocked = Physics2D.Linecast(lineCastPosLeftRight, lineCastPosLeftRight2);	
	}

	void MakeDisable(){
		isEnable = false;
	}

	void OnBecameInvisible() {		
		// OnBecameVisible cancels this if the boss returns within 5 seconds.
		if (stopOnInvisible == true) Invoke ("MakeDisable", 5);
	}

	void OnBecameVisible() {
		CancelInvoke ("MakeDisable");
		isEnable = true;
	}
}
