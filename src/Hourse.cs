/*
 * Makes an object hop forward while a collider tagged PlayerCheckAttack overlaps its trigger. Each
 * physics step in that state schedules a hop 0.2 s later, and a hop only happens when the child
 * ground check reports grounded. Touching a Stone reverses and mirrors it, and while it is visible
 * a coroutine limits its tilt.
 */
using UnityEngine;
using System.Collections;

public class Hourse : MonoBehaviour 
{
	private Rigidbody2D myRb;
	private bool      isEnable;
	private bool      isOnHourse;
	private float     xDirect;
	private SimpleCheckGround simpleCheckGround;

	//-----------------------------------------------------------------------------------			
	void Start()
	{
		myRb = GetComponent<Rigidbody2D>();
		xDirect = transform.localScale.x;
		simpleCheckGround = transform.GetChild(0).GetComponent<SimpleCheckGround>();
	}

	/// <summary>
	/// eulerAngles.z is read in the range 0 to 360. A tilt between 45 and 90 snaps back to 45 and
	/// one between 270 and 320 snaps to 320, with velocity zeroed; for example, a z of 60 becomes
	/// 45. The loop ends within 0.05 s after isEnable turns false.
	/// </summary>
	private IEnumerator LimitRotation()
	{
		while (isEnable)
		{
			if (this.transform.eulerAngles.z > 45)
			{
				if (this.transform.eulerAngles.z < 90)
				{
					myRb.velocity = Vector2.zero;
					this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, this.transform.eulerAngles.y, 45);
				}
			}
			if (this.transform.eulerAngles.z > 270)
			{
				if (this.transform.eulerAngles.z < 320)
				{
					myRb.velocity = Vector2.zero;
					this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, this.transform.eulerAngles.y, 320); 
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
	}


	private void FixedUpdate()
	{
		if (isOnHourse) Invoke("HourseWalk", 0.2f);
	}

	private void HourseWalk()
	{
		if (simpleCheckGround.isGrounded)
		{
			// xDirect starts as the x scale, so its sign sets the hop direction and the horizontal
			// speed is 3.5 times it.
			myRb.velocity = new Vector2(xDirect * 3.5f, 5.5f);
			myRb.angularVelocity = 50; 
		}
	}

//-----------------------------------------------------------------------------------------------
// Collision Side
	private void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.collider.tag == "Stone")
		{
			xDirect *= -1;
			Vector3 tmpRotation = transform.eulerAngles;
			tmpRotation.y += 180;
			transform.eulerAngles = tmpRotation;
		}
	}
//-----------------------------------------------------------------------------------------------
// Trigger Side
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "PlayerCheckAttack")
		{
			isOnHourse = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "PlayerCheckAttack")
		{
			isOnHourse = false;
		}
	}

//-----------------------------------------------------------------------------------------------
// Visible Check Side	
	private void OnBecameVisible()
	{
		isEnable = true;
		StartCoroutine(LimitRotation());
	}

	private void OnBecameInvisible()
	{
		isEnable = false;
	}
}
