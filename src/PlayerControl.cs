/*
 * Drives a 2D platformer character. Update reads the keyboard axes, or touch values when they are
 * nonzero. FixedUpdate turns the horizontal input into velocity and sets jump and fall animator
 * flags. Jump, double jump, sit, swim and a timed fly mode are started from input or by other
 * scripts. Awake stores the base stats and stone physics, then SetUpPlayer applies one of three
 * character profiles. Start builds the colliders and child trigger probes from the sprite size,
 * and the ground probe's PlayerGrounded reports back through CheckGrounded. Other scripts read and
 * change flags through the string-keyed SetStatus and GetStatus.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerControl : MonoBehaviour
{
	/// <summary>
	/// MakeMoveH multiplies this by input and Time.deltaTime, which is the fixed step inside
	/// FixedUpdate. At a 0.02 step, 220 gives a velocity of 4.4 units per second.
	/// </summary>
	public float moveSpeed = 220;
	/// <summary>
	/// Applied as an impulse after velocity is zeroed, so the jump height does not depend on prior
	/// motion. Awake copies it into per-character values before SetUpPlayer overwrites it.
	/// </summary>
	public float jumpForce = 49.5f;
	/// <summary>
	/// In the air, this scales horizontal speed when input differs from the last ground direction.
	/// It is halved when input is released midair.
	/// </summary>
	public float airMoveRatio = 0.7f;
	/// <summary>
	/// SetUpPlayer sets this as a fraction of jumpForce, which depends on the character.
	/// </summary>
	private float doubleJumpForce;
	public PhysicsMaterial2D MaterialNoFriction;
	/// <summary>
	/// Awake adds 5 and MakeMoveH uses it as a smoothing divisor. With 0 in the inspector it
	/// becomes 5, so finalHMove moves 20% of the way toward the input each physics step.
	/// </summary>
	public float delayMove;

	private bool isPressAction;
	private bool isPressJump;
	private bool isFlipLocked;
	private bool isInWater;
	private bool canMove;
	private bool isSitting;

	//component
	private Animator playerAnimator;

	private Transform objectCheckGround;
	private Transform objectCheckGroundJumpThrough;
	private Transform objectCheckAttack;
	private GameObject levelMain;
	private LevelAudio levelAudio;


	private PlayerGroundedJumpThrough playerGroundedJumpThrough;
	public Camera mainCamera;

	//moving
	private float finalHMove;

	//checking status
	private bool isGrounded;
	private bool isDragingMove;
	private bool isSlippery;
	//others
	private bool isDoubleJumpAble;
	private bool canDoubleJump;
	private bool playerDead;
	private bool panCameraMode;

	private Rigidbody2D myRb;


	private float inputH;
	private float touchInputH;
	private float inputV;
	private float touchInputV;

	/// <summary>
	/// Compared with the current input while airborne to decide whether the reduced air speed
	/// applies.
	/// </summary>
	private float lastDirectionMoveOnGround;
	private float lastDirectionMoveOnAir;

	/// <summary>
	/// Character-specific adjustments set by SetUpPlayer and read when Start and MakeSit size the
	/// colliders.
	/// </summary>
	private float playerHeightPlus;
	private float playerSitBoxReducePlus;
	private float playerSitBoxDownPlus;
	private float playerColliderOffsetX;

	private SpriteRenderer mySprite;
	private float myWidth, myHeight;
	private int facingValue;

	public bool facingRight = true;
	private float beginMass;
	private float beginDrag;
	private float beginGravity;

	/// <summary>
	/// Base values captured once in Awake, so SetUpPlayer scales from the originals rather than
	/// from an already-changed jumpForce or moveSpeed.
	/// </summary>
	private float player1JumpForce;
	private float player2JumpForce;
	private float player3JumpForce;

	private float player1Speed;
	private float player2Speed;
	private float player3Speed;

	private bool lastMakeSwim;

	private bool isInFlyMode;
	private float flyLengthTime = 15;

	/// <summary>
	/// Kept in a field because SetUpPlayer may retag these objects to CanPull, after which a search
	/// by the Stone tag would no longer find them.
	/// </summary>
	GameObject[] stones;
	private string soundJump;


	/// <summary>
	/// MakeSit is called every frame from Update, and these flags let it resize the colliders only
	/// when the sit state changes.
	/// </summary>
	private bool lockSittingTrue;
	private bool lockSittingFalse;

	/// <summary>
	/// Only the first running FlyMode enables flying and spawns the particle. Later calls only push
	/// flyTimeEnd forward.
	/// </summary>
	private bool LockCoroutine;

	/// <summary>
	/// Absolute Time.time at which the current fly mode should end.
	/// </summary>
	private float flyTimeEnd;

	/// <summary>
	/// Unknown keys are ignored, yet toggle still schedules the reverse write. With toggle true the
	/// flag is set to value, then to !value 0.4 s later. Setting panCameraMode also clears the
	/// jump, fall and walk animator flags.
	/// </summary>
	public void SetStatus(string status , bool value, bool toggle = false)
	{
		switch(status)
		{
		case "playerDead":
			playerDead = value;
			break;
		case "canMove":
			canMove = value;
			break;
		case "isInWater":
			isInWater = value;
			break;
		case "isFlipLocked":
			isFlipLocked = value;
			break;
		case "isPressAction":
			isPressAction = value;
			break;
		case "isPressJump":
			isPressJump = value;
			break;
		case "isSlippery":
			isSlippery = value;
			break;
		case "panCameraMode":
			panCameraMode = value;
			playerAnimator.SetBool("toJump",false);
			playerAnimator.SetBool("toFall",false);
			playerAnimator.SetBool("toWalk",false);
			break;
		}
		//断續性
		if(toggle == true)
			StartCoroutine(ToggleStatus(status,!value));

	}


	/// <summary>
	/// Calls SetStatus with toggle false, so the reverse write does not schedule another toggle.
	/// </summary>
	private IEnumerator ToggleStatus(string status , bool value)
	{
		// Wait 0.4 sec.
		yield return new WaitForSeconds(0.4f);
		SetStatus(status,value);
	}

	/// <summary>
	/// Any key not listed returns false, including panCameraMode.
	/// </summary>
	public bool GetStatus(string status)
	{
		switch(status)
		{
		case "playerDead":
			return playerDead;
		case "canMove":
			return canMove;
		case "isInWater":
			return isInWater;
		case "isFlipLocked":
			return isFlipLocked;
		case "isPressAction":
			return isPressAction;
		case "isPressJump":
			return isPressJump;
		case "isSlippery":
			return isSlippery;
		case "isSitting":
			return isSitting;
		case "isGrounded":
			return isGrounded;
		default:
			return false;
		}
	}

	/// <summary>
	/// Any key other than V returns the horizontal input.
	/// </summary>
	public float GetInput(string status)
	{
		switch(status)
		{
		case "V":
			return inputV;
		case "H":
			return inputH;
		default:
			return inputH;
		}
	}

	public void SetAnimator(string anim, bool value)
	{
		playerAnimator.SetBool(anim,value);
	}


	//////////////////////////////////////////////////////////////////

	///////////////////////////
	// Actions
	///////////////////////////


	public void SetDoubleJump()
	{
		// Restores the single double jump if the character allows one. The allowance is copied
		// from ApplicationData in Start.
		canDoubleJump = isDoubleJumpAble;
	}



	private void Awake() {

		// Guarantees a divisor of at least 5 for a non-negative inspector value, so smoothing
		// always applies.
		delayMove += 5;

		stones = GameObject.FindGameObjectsWithTag("Stone");

		// The first stone's rigidbody values are used later as the restore values for every stone.
		if(stones != null && stones.Length > 0)
		{
			beginMass =  stones[0].GetComponent<Rigidbody2D>().mass;
			beginDrag =  stones[0].GetComponent<Rigidbody2D>().drag;
			beginGravity =  stones[0].GetComponent<Rigidbody2D>().gravityScale;
		}

		player1JumpForce =  jumpForce;
		player2JumpForce =  jumpForce *0.9f;
		player3JumpForce =  jumpForce *1.1f;

		player1Speed =  moveSpeed;
		player2Speed =  moveSpeed *0.8f;
		player3Speed =  moveSpeed *1.05f;

		SetUpPlayer(0);
	}


	/// <summary>
	/// A value of 0 means choose automatically: bonus games use ApplicationData, otherwise the
	/// PlayerModelSelect pref is used, with a stored 0 treated as 1 and 99 as a random 1 to 3
	/// (Random.Range excludes 4). Any other value gets profile 1's stats. Animator layer (n-1)*2
	/// gets weight 1, e.g. 3 selects layer 4.
	/// </summary>
	public void SetUpPlayer(int playerSelect=0)
	{
		if(playerSelect==0)
		{
			if(ApplicationData.gameType=="bonus")
				playerSelect = ApplicationData.currentPlayerChar;
			else
			{
				playerSelect = (PlayerPrefs.GetInt("PlayerModelSelect")!=0)? PlayerPrefs.GetInt("PlayerModelSelect") : 1;
				if(playerSelect==99)
				{
					playerSelect = Random.Range(1,4);
				}
			}
		}

		// Publishes the final choice, including a random pick, for other scripts.
		ApplicationData.playerModelSelect = playerSelect;



		if(playerSelect==2)
		{
			ApplicationData.walkOnRopeLenght = 0.2f;
			ApplicationData.isDoubleJumpAble = true;
			ApplicationData.isMoveStoneAble = true;
			ApplicationData.isTrowBigObjectAble = true;
			// Example with jumpForce 49.5: character 2 jumps with 44.55 and double jumps with the
			// same 44.55. Character 3 jumps with 54.45 and double jumps with 35.39. Character 1
			// jumps with 49.5 and double jumps with 39.6.
			jumpForce = player2JumpForce;
			doubleJumpForce = jumpForce;
			moveSpeed = player2Speed;

			playerHeightPlus = 0.05f;
			playerSitBoxReducePlus = 0.05f;



			// Only character 2 can pull stones: they are retagged CanPull and given back their
			// original physics.
			foreach(GameObject stoneItem in stones)
			{
				stoneItem.tag = "CanPull";
				stoneItem.GetComponent<Rigidbody2D>().mass = beginMass;
				stoneItem.GetComponent<Rigidbody2D>().drag = beginDrag;
				stoneItem.GetComponent<Rigidbody2D>().gravityScale = beginGravity;
			}

		}
		else if(playerSelect==3)
		{
			ApplicationData.walkOnRopeLenght = 0.2f;
			ApplicationData.isDoubleJumpAble = true;
			ApplicationData.isMoveStoneAble = false;
			ApplicationData.isTrowBigObjectAble = false;
			jumpForce = player3JumpForce;
			doubleJumpForce = jumpForce * 0.65f;
			moveSpeed = player3Speed;
			playerHeightPlus = -0.65f;
			playerSitBoxReducePlus = -0.1f;
			playerSitBoxDownPlus = 0.07f;
			playerColliderOffsetX = 0.2f;


		}
		else
		{

			ApplicationData.walkOnRopeLenght = 0.2f;
			ApplicationData.isDoubleJumpAble = true;
			ApplicationData.isMoveStoneAble = false;
			ApplicationData.isTrowBigObjectAble = false;
			jumpForce = player1JumpForce;
			doubleJumpForce = jumpForce *0.8f;
			moveSpeed = player1Speed;
			playerHeightPlus = 0;

		}

		// Every other character gets stones tagged Stone with mass 1000, drag 100 and gravity
		// scale 10.
		if(playerSelect!=2)
		{

			foreach(GameObject stoneItem in stones)
			{
				stoneItem.tag = "Stone";
				stoneItem.GetComponent<Rigidbody2D>().mass = 1000;
				stoneItem.GetComponent<Rigidbody2D>().drag = 100;
				stoneItem.GetComponent<Rigidbody2D>().gravityScale = 10;
			}
		}


		// Layer 0 is zeroed first, then the chosen layer is raised. For character 1 that is layer
		// 0 itself, which ends at weight 1.
		GetComponent<Animator>().SetLayerWeight(0,0);
		GetComponent<Animator>().SetLayerWeight((playerSelect-1)*2,1);
	}




	private void Start()
	{
		myRb = GetComponent<Rigidbody2D>();

		isDoubleJumpAble = ApplicationData.isDoubleJumpAble;



		// During a cutscene the body is kinematic and cannot move until canMove is set elsewhere.
		if(ApplicationData.haveCutScene)
		{
			myRb.isKinematic = true;
			canMove = false;
		}
		else
		{
			myRb.isKinematic = false;
			canMove = true;

		}

		mySprite = GetComponent<SpriteRenderer>();
		myWidth = mySprite.bounds.size.x;
		// Relies on SetUpPlayer having run in Awake. Character 3 ends up 0.65 units shorter here,
		// which shrinks every collider built from it.
		myHeight = mySprite.bounds.size.y + playerHeightPlus;

		// Only used for the x offset of the action probe when it is built.
		facingValue=facingRight ? 1: -1 ;

		// These calls create the child probes that the transform.Find calls below look up, so they
		// must come first.
		MakeCollider();
		MakeObjectCheckGrounded();
		playerAnimator = GetComponent<Animator>();
		objectCheckGround = transform.Find("ObjectCheckGrounded");
		objectCheckGroundJumpThrough = transform.Find("ObjectCheckGroundedJumpThrough");
		objectCheckAttack = transform.Find("ObjectCheckAttack");
		playerGroundedJumpThrough = objectCheckGroundJumpThrough.GetComponent<PlayerGroundedJumpThrough>();
		levelMain = GameObject.Find("LevelMain");

		levelAudio = levelMain.GetComponent<LevelAudio>();
		// Outside test mode, the player is moved to the current level's PlayerStartPoint when one
		// exists.
		if(!ApplicationData.isInTestMode)
		{
			if(GameObject.Find("Level"+ApplicationData.currentLevel+"/PlayerStartPoint")!=null)
				transform.position = GameObject.Find("Level"+ApplicationData.currentLevel+"/PlayerStartPoint").transform.position;

		}

		// One Flip toggles facing, so a player that starts to the right of the Viewport object
		// turns from its initial facing.
		float cameraViewportPos = GameObject.Find("Viewport").transform.position.x;
		if(transform.position.x>cameraViewportPos)
		{
			Flip();
		}
	}
	private void Update()
	{
		// jump
		if (Input.GetButtonDown("Jump"))
		{
			// MakeJump sets isPressJump, and it is cleared at once so a keyboard jump does not
			// leave the flag set for the touch handlers.
			MakeJump();
			isPressJump = false;

		}

		// Fire1
		if (Input.GetButtonDown("Fire1"))
		{
			MakeAction();
		}
		if (Input.GetButtonUp("Fire1"))
		{
			ResetAction();
		}


		// Touch input wins whenever it is nonzero; a touch value of exactly 0 falls back to the
		// keyboard axis.
		if(touchInputH==0)
		{
			inputH = Input.GetAxisRaw("Horizontal");
		}
		else
		{
			inputH = touchInputH;
		}

		if(touchInputV==0)
		{
			inputV = Input.GetAxisRaw("Vertical");
		}
		else
		{
			inputV = touchInputV;
		}


		// Pressing down sits and anything else stands. MakeSit returns early unless the state
		// actually changes.
		if(inputV < 0)
			MakeSit(true);
		else
			MakeSit(false);


	}

	private void FixedUpdate()
	{

		// In camera-pan mode the input pans the camera and the player gets no movement.
		if(panCameraMode)
		{
			mainCamera.GetComponent<CameraFollow>().CameraPan(inputH,inputV);
		}
		else
		{
			MakeMoveH(inputH);

			if(isGrounded)
			{
				// While the probe still overlaps ground just after a jump, an upward speed above
				// 0.5 keeps the jump pose and does not restore the double jump.
				if(myRb.velocity.y <=0.5)
				{
					playerAnimator.SetBool("toJump",false);
					playerAnimator.SetBool("toFall",false);
					SetDoubleJump();
				}
			}

			if(!isGrounded)
			{
				// Vertical speeds between -2 and 1 leave the jump and fall flags as they were.
				if(myRb.velocity.y <-2.0f)
				{
					playerAnimator.SetBool("toJump",false);
					playerAnimator.SetBool("toFall",true);
				}
				else 	if(myRb.velocity.y >1.0f)
				{
					playerAnimator.SetBool("toJump",true);
					playerAnimator.SetBool("toFall",false);
				}
			}
		}


	}

	public void MakeSwim(bool howMake)
	{
		// Writes toSwim only when the value changes, except that true is always written again.
		if(lastMakeSwim !=howMake || howMake == true)
		{

			lastMakeSwim =howMake;
			playerAnimator.SetBool("toSwim",howMake);

		}
	}
	public void MakeStopSwim()
	{
		isInWater = false;
		playerAnimator.SetBool("toSwim",false);
	}

	/// <summary>
	/// Sitting lowers the probes, shrinks the box and lowers the top circle; standing reverses this
	/// by the same amounts. The lock flags keep the two directions strictly alternating, so sizes
	/// never shrink twice. A stand request while not sitting does nothing.
	/// </summary>
	public void MakeSit(bool howMake)
	{
		if(playerDead==false && panCameraMode == false)
		{

			if(howMake)
			{
				if(lockSittingTrue)
					return;
				
				lockSittingTrue = true;
				lockSittingFalse = false;
			}
			else if(!howMake)
			{
				if(lockSittingFalse)
					return;

				if(isSitting)
				{
					lockSittingTrue = false;
					lockSittingFalse = true;
				}
				else
					return;
			}

			//MakeSit
			CircleCollider2D playerCircleBottom = GetComponents<CircleCollider2D>()[0];
			// Indices follow the order in which MakeCollider added the circles: bottom first, then
			// top.
			CircleCollider2D playerCircleTop = GetComponents<CircleCollider2D>()[1];
			// The bottom circle becomes a trigger while sitting, so it no longer collides.
			playerCircleBottom.isTrigger = howMake;

			BoxCollider2D boxMain = GetComponent<BoxCollider2D>();

			// For character 1 the box shrinks by 0.18 and moves down 0.04+0.09=0.13. The top
			// circle moves down 0.13+0.09=0.22, which is exactly how far the box's top edge moves,
			// so the circle stays on the box top.
			float newBoxReduceHeight = 0.18f + playerSitBoxReducePlus;
			float newDownY = 0.04f + playerSitBoxDownPlus;

			newDownY = newDownY+newBoxReduceHeight/2;


			if(howMake)
			{
				// The probes are moved because the bottom circle no longer collides while it is a
				// trigger.
				objectCheckGround.localPosition = new Vector2(0,playerCircleBottom.radius-0.2f);
				objectCheckGroundJumpThrough.localPosition = new Vector2(0,playerCircleBottom.radius-0.2f);
				objectCheckAttack.localPosition = new Vector2(0,playerCircleBottom.radius);

				boxMain.size = new Vector2(boxMain.size.x,boxMain.size.y-newBoxReduceHeight);
				boxMain.offset = new Vector2(boxMain.offset.x,boxMain.offset.y-newDownY);

				playerCircleTop.offset = new Vector2(playerCircleTop.offset.x,playerCircleTop.offset.y-newDownY-newBoxReduceHeight/2);

			}
			else
			{
				objectCheckGround.localPosition = new Vector2(0,0);
				objectCheckGroundJumpThrough.localPosition = new Vector2(0,0);

				// The attack probe is restored 0.2 s later and only if the player is still
				// standing. CancelInvoke stops stacked calls when the player sits and stands again
				// quickly.
				CancelInvoke("DelaySetObjectCheckAttackPoint");
				Invoke("DelaySetObjectCheckAttackPoint", 0.2f);

				boxMain.size = new Vector2(boxMain.size.x,boxMain.size.y+newBoxReduceHeight);
				boxMain.offset = new Vector2(boxMain.offset.x,boxMain.offset.y+newDownY);

				playerCircleTop.offset = new Vector2(playerCircleTop.offset.x,playerCircleTop.offset.y+newDownY+newBoxReduceHeight/2);


			}
			isSitting = howMake;

			// Runs on both sitting and standing and overlaps any earlier run.
			StartCoroutine(SitBreak());

			playerAnimator.SetBool("toSit",howMake);
			// Sitting turns swimming off. Standing writes true only when it is already true, so it
			// changes nothing.
			if(playerAnimator.GetBool("toSwim"))
				playerAnimator.SetBool("toSwim",!howMake);

		}

	}

	private void DelaySetObjectCheckAttackPoint()
	{
		if(isSitting == false)
		{
			objectCheckAttack.localPosition = new Vector2(0,0);
		}
	}
	/// <summary>
	/// Halves horizontal speed after 0.2 s and again after 0.4 s, then stops it at 0.6 s. This is
	/// the only slowdown while sitting, because MakeMoveH sets no velocity then.
	/// </summary>
	private IEnumerator SitBreak()
	{
		yield return new WaitForSeconds(0.2F);
		myRb.velocity = new Vector2(myRb.velocity.x*0.5f,myRb.velocity.y);

		yield return new WaitForSeconds(0.2F);
		myRb.velocity = new Vector2(myRb.velocity.x*0.5f,myRb.velocity.y);

		yield return new WaitForSeconds(0.2F);
		myRb.velocity = new Vector2(0,myRb.velocity.y);
	}

	public void MakeAction()
	{
		transform.position = new Vector2(transform.position.x+1, transform.position.y);
		transform.position = new Vector2(transform.position.x-1, transform.position.y);
		isPressAction = true;


	}
	public void ResetAction()
	{
		isPressAction = false;

	}

	public void ResetJump()
	{
		isPressJump = false;
	}

	/// <summary>
	/// Plays the swim animation at triple speed for 0.1 s after each water jump.
	/// </summary>
	private IEnumerator SwimSpeed()
	{
		playerAnimator.SetFloat("speedSwim",3);
		yield return new WaitForSeconds(0.1F);
		playerAnimator.SetFloat("speedSwim",1);
	}

	public void MakeJump()
	{
		isPressJump = true;
		if(canMove || isSlippery)
		{
			// Down plus jump on the ground drops through the platform without a jump impulse.
			if(inputV<0)
			{
				if(isGrounded)
				{
					levelAudio.PlaySound("audioJumpDown");
					playerGroundedJumpThrough.MakeFalling();
				}
			}
			else if(isGrounded || isInFlyMode || isInWater)
			{
				if(!isSlippery)
				{
					// Zeroing the velocity first makes the impulse give the same velocity change
					// every time: jumpForce divided by mass.
					myRb.velocity = new Vector2(0, 0);
					myRb.AddForce (new Vector2 (0,jumpForce),ForceMode2D.Impulse);
				}
				else
				{
					// On slippery ground horizontal speed is kept and vertical speed is set to 10
					// directly.
					myRb.velocity = new Vector2(myRb.velocity.x, 10);
				}

				if (isInWater)
				{
					soundJump = "audioJumpInWater";
					StartCoroutine(SwimSpeed ());
					MakeSwim(true);
				}
				else
				{
					soundJump = "audioJump";
					MakeSwim(false);
					playerAnimator.SetBool("toJump",true);
					playerAnimator.SetBool("toFall",false);
				}
				levelAudio.PlaySound (soundJump);
			}
			else if (canDoubleJump && !isInFlyMode)
			{
				// Airborne and not flying, the double jump is spent here. It comes back through
				// SetDoubleJump when landing.
				canDoubleJump = false;
				myRb.velocity = new Vector2(0, 0);
				myRb.AddForce (new Vector2 (0,doubleJumpForce),ForceMode2D.Impulse);
				levelAudio.PlaySound ("audioJumpDouble");
			}
		}
	}

	private void MakeMoveH(float horizontalInput)
	{
		if(canMove)
		{
			// With no input on slippery ground the velocity is left alone, so the player slides.
			if(horizontalInput == 0 && isSlippery)
			{
				//do nothing
			}
			else if(!isSitting)
			{
				// Example with delayMove 5: input goes from 0 to 1 and finalHMove becomes 0.2,
				// then 0.36, then 0.488, and so on.
				finalHMove = delayMove > 0 ? Mathf.Lerp(finalHMove, horizontalInput, 1/delayMove ) :horizontalInput;

				if(!isGrounded && !isInFlyMode)
				{

					// At speed 220, step 0.02 and ratio 0.7, a changed direction in the air moves
					// at 3.08. Releasing the input drifts at 1.54 times the last air direction.
					// Holding the same direction as on the ground keeps the full 4.4.
					if(lastDirectionMoveOnGround!=horizontalInput  )
					{
						if(horizontalInput==0)
						{
							myRb.velocity= new Vector2(lastDirectionMoveOnAir*moveSpeed* (airMoveRatio/2)  *Time.deltaTime,myRb.velocity.y);
						}
						else
						{
							myRb.velocity = new Vector2(finalHMove*moveSpeed*(airMoveRatio )  *Time.deltaTime, myRb.velocity.y);
							lastDirectionMoveOnAir = finalHMove;
						}
					}
					else
					{
						myRb.velocity= new Vector2(finalHMove*moveSpeed *Time.deltaTime,myRb.velocity.y);

					}

				}
				else
				{

					if(horizontalInput != 0)
					{
						playerAnimator.SetBool("toWalk",true);

					}
					else
					{
						playerAnimator.SetBool("toWalk",false);
					}


					lastDirectionMoveOnGround = horizontalInput;
					lastDirectionMoveOnAir = finalHMove;
					// On ground and in fly mode, the directions are recorded for the next airborne
					// step and the full smoothed speed applies.
					myRb.velocity= new Vector2(finalHMove*moveSpeed  *Time.deltaTime, myRb.velocity.y);
				}
			}

			// flip
			if ((horizontalInput > 0 && !facingRight) || (horizontalInput < 0 && facingRight))
			{
				// Flipping is checked even while sitting, but not when canMove is false.
				if(isFlipLocked==false)
				{
					Flip();

				}
			}

		}
	}

	/// <summary>
	/// Each call plays the sound and extends flyTimeEnd. Only the first running FlyMode turns
	/// flying on, so a call at t=0 and another at t=10 keep flying until about 25 s.
	/// </summary>
	public void MakeFly()
	{
		StartCoroutine(FlyMode());
	}
	private IEnumerator FlyMode()
	{


		levelAudio.PlaySoundIntime("audioStrong","audioLevel",flyLengthTime);

		flyTimeEnd = Time.time+flyLengthTime;

		if(LockCoroutine==false)
		{
			LockCoroutine = true;
			isInFlyMode = true;
			GameObject myparticle = Instantiate(levelMain.GetComponent<LevelMain>().particleBubbleSmall , transform.position, Quaternion.identity);
			myparticle.transform.parent = gameObject.transform;

			// Checks once a second, so the end can fall up to about a second after flyTimeEnd,
			// plus the extra 0.5 s.
			while(flyTimeEnd>Time.time)
			{
				yield return new WaitForSeconds(1f);
			}

			yield return new WaitForSeconds(0.5f);
			isInFlyMode=false;
			Destroy(myparticle);
			LockCoroutine = false;
		}
	}



	// public delegated methods

	//for touch jump button
	public void TouchOverJump(float horizonalInput)
	{
		if(isPressAction)
		{
			isPressAction=false;
			MakeJump();
		}
	}

	//for touch action button
	public void TouchOverAction(float horizonalInput)
	{
		if(isPressJump)
		{
			isPressJump=false;
			MakeAction();
		}
	}


	public void TouchDragMove(bool isDrag)
	{
		// Ending a drag clears both touch axes so Update falls back to the keyboard.
		isDragingMove=isDrag;
		if(!isDrag)
		{
			touchInputV=0;
			touchInputH=0;
		}
	}
	public void TouchOverMoveH(float horizontalInput)
	{
		// During a drag only one touch axis is nonzero at a time; setting one clears the other.
		if(isDragingMove)
		{
			touchInputV=0;
			touchInputH=horizontalInput;
		}
	}
	public void TouchOverMoveV(float verticalInput)
	{
		if(isDragingMove)
		{
			touchInputH=0;
			touchInputV=verticalInput;
		}
	}

	/// <summary>
	/// These direct setters skip the drag check, and a value stays until replaced or cleared.
	/// </summary>
	public void TouchMoveH(float horizontalInput)
	{
		touchInputH=horizontalInput;
	}
	public void TouchMoveV(float verticalInput)
	{
		touchInputV=verticalInput;
	}




	//flip sprite
	private void Flip(){
		// Rotating 180 degrees about y, rather than scaling, also turns the child probes, which
		// mirrors their x offsets.
		facingRight = !facingRight;
		Vector3 angles = transform.eulerAngles;
		angles.y += 180;
		transform.eulerAngles = angles;
	}

	public void CheckGrounded(bool isGroundedStatus)
	{
		isGrounded = isGroundedStatus;
	}


	public void CheckGroundedDelay(bool isGroundedStatus, float sec)
	{
		// The delayed value overwrites any newer CheckGrounded result that arrived while waiting.
		StartCoroutine(CheckGroundedDelay2(isGroundedStatus,sec));
	}
	private IEnumerator CheckGroundedDelay2(bool isGroundedStatus, float sec)
	{
		yield return new WaitForSeconds(sec);
		isGrounded = isGroundedStatus;
	}


	//ground checker=====================
	private void MakeObjectCheckGrounded()
	{
		// Each probe is a trigger child placed at the player's position. The ground probe is a
		// strip 0.03 below the sprite bottom at a quarter of its width. The jump-through strip is
		// slightly lower and wider. The action box sits in front of the player, and the attack
		// strip is 0.02 above the bottom.
		GameObject checkObject = new GameObject("ObjectCheckGrounded");
		checkObject.transform.parent = gameObject.transform;
		checkObject.transform.position = gameObject.transform.position;

		BoxCollider2D objCheckGround = checkObject.AddComponent<BoxCollider2D>();
		objCheckGround.isTrigger = true;
		objCheckGround.offset = new Vector2(-1*playerColliderOffsetX,-myHeight/2-0.03f);
		objCheckGround.size = new Vector2(myWidth*0.25f,0.03f);

		checkObject.AddComponent<PlayerGrounded>();


		GameObject checkObjectJumpThrough = new GameObject("ObjectCheckGroundedJumpThrough");
		checkObjectJumpThrough.transform.parent = gameObject.transform;
		checkObjectJumpThrough.transform.position = gameObject.transform.position;

		BoxCollider2D checkObjectJumpThroughCollider = checkObjectJumpThrough.AddComponent<BoxCollider2D>();
		checkObjectJumpThroughCollider.isTrigger = true;
		checkObjectJumpThroughCollider.offset = new Vector2(-1*playerColliderOffsetX,-myHeight/2-0.05f);
		checkObjectJumpThroughCollider.size = new Vector2(myWidth*0.3f,0.03f);
		checkObjectJumpThrough.AddComponent<PlayerGroundedJumpThrough>();


		GameObject objCheckAction = new GameObject("ObjectCheckAction");
		objCheckAction.transform.parent = gameObject.transform;
		objCheckAction.transform.position = gameObject.transform.position;
		objCheckAction.tag="PlayerCheckAction";

		BoxCollider2D objCheckActionRange = objCheckAction.AddComponent<BoxCollider2D>();
		objCheckActionRange.isTrigger = true;
		objCheckActionRange.offset = new Vector2(facingValue*0.2f,-(myHeight*0.3f)/2);
		objCheckActionRange.size = new Vector2(myWidth/2,myHeight*0.65f);


		objCheckAction.AddComponent<PlayerAction>();

		GameObject checkObjectAttack = new GameObject("ObjectCheckAttack");
		checkObjectAttack.transform.parent = gameObject.transform;
		checkObjectAttack.transform.position = gameObject.transform.position;

		BoxCollider2D checkObjectAttackCollider = checkObjectAttack.AddComponent<BoxCollider2D>();
		checkObjectAttackCollider.isTrigger = true;
		checkObjectAttackCollider.offset = new Vector2(-1*playerColliderOffsetX,-myHeight/2+0.02f);
		checkObjectAttackCollider.size = new Vector2(myWidth*0.3f,0.03f);
		checkObjectAttack.tag="PlayerCheckAttack";

	}




	/// <summary>
	/// Builds a capsule-like body from a box and two circles, all without friction. The circles
	/// must be added bottom first, then top, because MakeSit reads them by index.
	/// </summary>
	private void MakeCollider()
	{

		float boOffsetH = 0.08f;
		float ciOffsetH = 0.1f ;
		float widthReduceRatio = 0.4f;

		float boIncreaseH = 0 ;
		float penWdith = myWidth * widthReduceRatio;
		float touchWdith = penWdith * 0.96f;
		// Example for a 1 by 2 sprite: penWdith is 0.4 and the box is 0.384 wide and 1.42 tall.
		float newHeight =boIncreaseH +myHeight - widthReduceRatio*myWidth/2-boOffsetH- ciOffsetH- penWdith/2;

		float posY = penWdith/2 + boOffsetH - boIncreaseH; 
		// With the same sprite, posY is 0.28 and boY is 0.04, so the box spans -0.67 to 0.75.
		float boY = (penWdith/2 + boOffsetH - boIncreaseH)/2- (penWdith/2)/2 ; 

		BoxCollider2D playerBox = gameObject.AddComponent<BoxCollider2D>();

		playerBox.size = new Vector2(touchWdith,    newHeight);
		playerBox.offset = new Vector2(0,boY);
		playerBox.sharedMaterial = MaterialNoFriction;


		// Bottom circle centre at -0.72 with radius 0.2, giving a lowest point 0.08 above the
		// sprite bottom. The top circle sits on the box top at 0.75.
		CircleCollider2D playerCircleBottom = gameObject.AddComponent<CircleCollider2D>();
		playerCircleBottom.radius = penWdith/2;
		playerCircleBottom.offset =new Vector2(0, posY -myHeight/2);
		playerCircleBottom.sharedMaterial = MaterialNoFriction;

		CircleCollider2D playerCircleTop = gameObject.AddComponent<CircleCollider2D>();
		playerCircleTop.radius = penWdith/2;
		playerCircleTop.offset =new Vector2(0, boY + newHeight/2);
		playerCircleTop.sharedMaterial = MaterialNoFriction;

	}

}
