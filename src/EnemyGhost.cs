/*
 * Drives a ghost enemy that chases the Player while the Player is within seeingLength on both
 * axes. Otherwise it turns in pauses and sways vertically around the last point where it saw the
 * Player. CheckIsInSeeArea feeds isSeeing and the side flags into FixedUpdate, which picks
 * directions, mirrors the sprite and moves. Every pause clears isEnable and relies on
 * DelayLeftRight to restore it after delayLazyTime. During a pause, isLazyMove keeps the ghost
 * drifting on its current direction without chase logic.
 */
using UnityEngine;
using System.Collections;


public class EnemyGhost : MonoBehaviour
{
	public bool facingRightOnStart;

	public bool stopOnInvisible = true;
	public float moveForceX = 2f;
	public float moveForceY = 2f;

	public float yHaftLenght = 1f;
	public float seeingLengthX = 7f;
	public float seeingLengthY = 7f;

	private float minYPos;
	private float maxYPos;

	private bool facingRight;
	private int facingRightOnStartValue;
	private int iDirectX;
	private int iDirectY;
	private bool isSeeing;
	private bool isLazyMove;
	/// <summary>
	/// Guards DelayLeftRight: a second start during a pause returns at once, and only the first run
	/// ends the pause.
	/// </summary>
	private bool LockCoroutine;
	private bool isPlayerOnRight;
	private bool isPlayerOnAbove;
	private Vector2 lastSeePos;
	private GameObject target;

	private float ranValX;
	private float ranValY;



	private bool isEnable = true;
	private float delayLazyTime = .5f;




	void Start ()
	{
		ranValX = Random.Range(0.5f, 1f);
		ranValY = Random.Range(0.5f, 1f);

		facingRightOnStartValue = (facingRightOnStart) ? 1 : -1;

		iDirectX = facingRightOnStartValue;
		iDirectY = (Random.value > 0.5) ? 1 : -1;	// just ramdom at start

		if (target == null) target = GameObject.Find("Player");

		if (stopOnInvisible)
			isEnable = false;
	}



	void FixedUpdate () 
	{
		// isLazyMove keeps movement running while isEnable is off, so a bounce or near miss drifts
		// instead of freezing.
		if (isEnable || isLazyMove)
		{
			CheckIsInSeeArea();

			if (!isLazyMove)
			{
				if (isSeeing)
				{
					iDirectX = isPlayerOnRight ? 1 : -1;	// ...which direction to go
					iDirectY = isPlayerOnAbove ? 1 : -1;	// ...which direction to go

					facingRight = (iDirectX > 0) ? true : false;

					lastSeePos = transform.position;
				}
				else
				{
					maxYPos = lastSeePos.y + yHaftLenght;
					minYPos = lastSeePos.y - yHaftLenght;

					// this is just to detect when the Ghost is reached to the last seing point
					// it will make switch the direction around
					if ( (iDirectX > 0 && facingRight) || (iDirectX < 0 && !facingRight))
					{
						iDirectX *= -1;		// ...switch the direction to go
						facingRight = (iDirectX > 0) ? true : false;

						isEnable = false;		// ...delay the Ghost

						StartCoroutine(DelayLeftRight()); // ...can switch iDirectX now.
					}


					if (transform.position.y > maxYPos || transform.position.y < minYPos)
					{
						iDirectY *= -1; 	// ...change the direction around
					}
				}
			}



			// The magnitude of scale.x is kept and its sign is iDirectX times the start facing.
			// Example: facingRightOnStart true and iDirectX -1 give a negative scale.
			transform.localScale = new Vector3(iDirectX * facingRightOnStartValue * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);


			transform.position = new Vector2(transform.position.x + iDirectX * ranValX * moveForceX * Time.deltaTime, transform.position.y + iDirectY * ranValY * moveForceY * Time.deltaTime);
		}
	}



	IEnumerator DelayLeftRight()	// this is just make delay of Ghost
	{
		if (!isEnable && !LockCoroutine)
		{
			LockCoroutine = true;

			// New speed factors are drawn at every pause, so the pace changes after each turn or
			// bounce.
			ranValX = Random.Range(0.5f, 1f);
			ranValY = Random.Range(0.5f, 1f);

			yield return new WaitForSeconds(delayLazyTime);

			LockCoroutine = false;
			isEnable = true;
			isLazyMove = false;
		}
	}







	// make Enable and also Disable  ------------------------------------//
	void MakeDisable() 
	{
		isEnable = false;
	}



	void OnBecameInvisible ()
	{
		if (stopOnInvisible) Invoke("MakeDisable", 5f);
	}



	void OnBecameVisible ()
	{
		CancelInvoke("MakeDisable");
		// A turn pause in progress ends by enabling movement itself.
		if (!LockCoroutine) isEnable = true;
	}






	void OnCollisionEnter2D (Collision2D other) // ...when touch any Platform
	{
		if (other.collider.tag == "PlatformSolid")
		{
			// Directions point away from the platform's centre. When x or y is exactly equal, both
			// tests pass and the later one wins, giving 1.
			if (transform.position.x <= other.transform.position.x)
			{
				iDirectX = -1;
				isLazyMove = true;
			}

			if (transform.position.x >= other.transform.position.x)
			{
				iDirectX = 1;
				isLazyMove = true;
			}

			if (transform.position.y <= other.transform.position.y)
			{
				iDirectY = -1;
				isLazyMove = true;
			}

			if (transform.position.y >= other.transform.position.y)
			{
				iDirectY = 1;
				isLazyMove = true;
			}

			// The bounce drifts for delayLazyTime, then chase and sway take over again.
			isEnable = false;
			StartCoroutine(DelayLeftRight());
		}
	}








	void CheckIsInSeeArea ()
	{
		float leftMostRange = transform.position.x - seeingLengthX;
		float rightMostRange = transform.position.x + seeingLengthX;

		float bottomMostRange = transform.position.y - seeingLengthY;
		float topMostRange = transform.position.y + seeingLengthY;

		if (target.transform.position.x > leftMostRange && target.transform.position.x < rightMostRange && target.transform.position.y > bottomMostRange && target.transform.position.y < topMostRange)
		{
			isSeeing = true;
			isPlayerOnRight = (transform.position.x > target.transform.position.x) ? false : true;
			isPlayerOnAbove = (transform.position.y > target.transform.position.y) ? false : true;


			// Coming within 0.5 of the Player on either axis starts a lazy pause, so the ghost
			// drifts past on its current direction for delayLazyTime.
			if (Mathf.Abs(transform.position.x - target.transform.position.x) < 0.5f || Mathf.Abs(transform.position.y - target.transform.position.y) < 0.5f)
			{
				isEnable = false;
				isLazyMove = true;

				StartCoroutine(DelayLeftRight());
			}
		}
		else
		{
			isSeeing = false;
		}
	}
}
