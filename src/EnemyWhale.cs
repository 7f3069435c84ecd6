/*
 * Moves an enemy back and forth across a water area while it bobs up and down in a band around its
 * start height. Start takes horizontal limits from the water's BoxCollider2D, and FixedUpdate
 * either swims or, once the enemy is past those limits, runs a turn-around counted in fixed steps.
 * Collisions with tagged objects reverse it, and visibility callbacks pause or resume its
 * movement.
 */
using UnityEngine;

public class EnemyWhale : MonoBehaviour 
{
	float maxYPos;
	float minYPos;
	int iDirectY = 1;
	
	float minXBound;
	float maxXBound;
	public float marginXBound = 3;
	
	int iDirectX;
	public bool facingRightOnStart;	

	//flip
	bool isFlipping;
	//flipDirect
	int iDirectYInFlipping = 1;	
	Vector2 startPos;
	public bool stopOnInvisible = true;
	public GameObject foreGroundWater;
		
	Vector3 currRot;
	//flip
	int zFlip = 1;	
	int rotateFlipTimeCount;
	
	bool isEnable = true;

	public float moveForceX = 3;
	public float moveForceY = 1;
	public float yHaftLenght = 1;
	
	BoxCollider2D waterBound;
	
	// Use this for initialization
	void Start () 
	{		
		startPos = transform.position;
		// The vertical band is centred on the start height; for example, start y 2 with
		// yHaftLenght 1 gives a band from 1 to 3.
		maxYPos = startPos.y + yHaftLenght;
		minYPos = startPos.y - yHaftLenght;
		currRot = transform.eulerAngles;
		if (facingRightOnStart)
		{
			iDirectX = 1;
			// Facing right is shown with a negative x scale.
			transform.localScale = new Vector3(-1 * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
		}
		else
		{
			iDirectX = -1;
		}
		// Vertical drift during a turn starts opposite to the horizontal direction and changes
		// sign after each finished turn.
		iDirectYInFlipping = - iDirectX;		
		if (foreGroundWater == null)
		{ 
			foreGroundWater = GameObject.Find("WaterPool").gameObject;
		}
		waterBound = foreGroundWater.GetComponent<BoxCollider2D>();
		// The limits are the water's half-width shrunk by marginXBound on each side and offset by
		// the water's x; for example, extents 10, margin 3 and water at x 0 give -7 to 7.
		minXBound = -1 * (waterBound.bounds.extents.x - marginXBound) + foreGroundWater.transform.position.x;
		maxXBound = waterBound.bounds.extents.x - marginXBound + foreGroundWater.transform.position.x;

		// With stopOnInvisible set, the whale stays still until OnBecameVisible enables it.
		if (stopOnInvisible)
			isEnable = false;
	}
	
	void FixedUpdate () 
	{
		if (isEnable)
		{
			// While the whale is outside the limits, this keeps isFlipping set on every step, so a
			// turn cannot end early.
			if (transform.position.x < minXBound || transform.position.x > maxXBound)
			{
				isFlipping = true;
			}
			
			if (!isFlipping)
			{
				if (transform.position.y > maxYPos)
				{
					iDirectY = -1;
				}
				else if (transform.position.y < minYPos)
				{
					iDirectY = 1;
				}
				transform.position = new Vector2(transform.position.x + iDirectX * moveForceX * Time.deltaTime, transform.position.y + iDirectY * moveForceY * Time.deltaTime);
			}
			else
			{
				// Each turn step tilts z by 2 degrees; at step 45 the body turns 180 degrees about
				// y, and both the tilt and the horizontal motion reverse, so the whale heads back
				// inside.
				rotateFlipTimeCount += 1;
				if (rotateFlipTimeCount == 45)
				{					
					currRot.y += 180;
					zFlip *= -1;
					iDirectX *= -1;
				}
				currRot.z -= 2 * zFlip;
				transform.eulerAngles = currRot;
				
				// Back within the limits, the turn ends, the counter resets and the next turn
				// drifts the other way vertically.
				if (transform.position.x >= minXBound && transform.position.x <= maxXBound)
				{
					isFlipping = false;
					rotateFlipTimeCount = 0;
					iDirectYInFlipping *= - 1;
				}			
				transform.position = new Vector2(transform.position.x + iDirectX * moveForceX * Time.deltaTime, transform.position.y + iDirectYInFlipping * moveForceY * Time.deltaTime);
			}
		}
	}
	
	void OnCollisionEnter2D(Collision2D other) 
	{
 		if (other.collider.tag == "CanPull" || other.collider.tag == "Enemy" || other.collider.tag == "Stone" || other.collider.tag == "Item")
        {
			MakeFlip();
		}
 	}	
	
	void MakeFlip()
	{
		moveForceX = moveForceX * -1;
		transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
		// The collider acts as a trigger for one second so the whale can pass out of what it hit;
		// a repeat hit restarts that second.
		GetComponent<BoxCollider2D>().isTrigger = true;
		CancelInvoke("SetTrigger");
		Invoke("SetTrigger", 1.0f);
	}
	
	void SetTrigger()
	{
		GetComponent<BoxCollider2D>().isTrigger = false;
	}
	
	void MakeDisable()
	{
        isEnable = false;
	}

	void OnBecameInvisible() 
	{
      // Movement stops 5 seconds after the whale leaves view, unless it becomes visible again
      // first, which cancels the pending call.
      if (stopOnInvisible)
        	Invoke("MakeDisable", 5.0f);
        }
	
	void OnBecameVisible() 
	{
		CancelInvoke("MakeDisable");
		isEnable = true;
	}
}
