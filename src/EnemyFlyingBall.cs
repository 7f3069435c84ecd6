/*
 * Moves a flying enemy at a random speed so that it stays in a ring around the Player. ForceInArea
 * picks a direction from two boxes centred on the Player, and FixedUpdate then moves along that
 * direction on each physics step. Visibility callbacks turn movement on and off. The delayed
 * MakeDisable only takes effect while the enemy is inside the Viewport sprite's rectangle.
 */
using UnityEngine;


public class EnemyFlyingBall : MonoBehaviour
{
	public GameObject viewport;

	private float minInnerXBound;
	private float maxInnerXBound;
	private float minInnerYBound;
	private float maxInnerYBound;

	private float minXBound;
	private float maxXBound;
	private float minYBound;
	private float maxYBound;

	/// <summary>
	/// Both start at 0, so the ball stays still until it first enters the inner box or leaves the
	/// outer one.
	/// </summary>
	private float iDirectX;	
	private float iDirectY;	
	private bool isPlayerOnRight;
	private bool isPlayerOnAbove;
	private GameObject target;

	private float ranVal;

	public bool stopOnInvisible = true;
	private float moveForceX = 5.4f;
	private float moveForceY = 5.4f;
	private float seeingLengthX = 3f;
	private float seeingLengthY = 3f;



	private bool isEnable = true;

	private float viewportMinX;
	private float viewportMaxX;
	private float viewportMinY;
	private float viewportMaxY;



	void Start ()
	{
		iDirectX = 0;	
		iDirectY = 0;	

		if (target == null) target = GameObject.Find("Player");

		if (viewport == null) viewport = GameObject.Find("Viewport");

		// The bounds are read only once, so moving the Viewport later does not change where
		// MakeDisable applies.
		viewportMinX = viewport.GetComponent<SpriteRenderer>().bounds.min.x;
		viewportMaxX = viewport.GetComponent<SpriteRenderer>().bounds.max.x;
		viewportMinY = viewport.GetComponent<SpriteRenderer>().bounds.min.y;
		viewportMaxY = viewport.GetComponent<SpriteRenderer>().bounds.max.y;

		if (stopOnInvisible)
			isEnable = false;
	}



	void FixedUpdate () 
	{
		if (isEnable)
		{
			ForceInArea();

			// Drawn again on every step, so the speed varies between about 3.24 and 5.4 units per
			// second.
			ranVal = Random.Range(0.6f, 1f);

			transform.position = new Vector2(transform.position.x + iDirectX * ranVal * moveForceX * Time.deltaTime, transform.position.y + iDirectY * ranVal * moveForceY * Time.deltaTime);
		}
	}



	// make Enable and also Disable  ------------------------------------//
	void MakeDisable() 
	{
		if (transform.position.x > viewportMinX)
		if (transform.position.x < viewportMaxX)
		if (transform.position.y > viewportMinY)
		if (transform.position.y < viewportMaxY)
		{
			isEnable = false;
		}
	}



	void OnBecameInvisible ()
	{
		if (stopOnInvisible)  Invoke("MakeDisable", 5f);
	}



	void OnBecameVisible ()
	{
		CancelInvoke("MakeDisable");
		isEnable = true;
	}



	void ForceInArea()
	{
		float ownPosX = transform.position.x;
		float ownPosY = transform.position.y;

		float targetPosX = target.transform.position.x;
		float targetPosY = target.transform.position.y;

		// The outer box is ±6 units around the Player and the inner box is ±3. Example: with the
		// Player at x=10 and the ball at x=3, minXBound is 4, so the ball turns right. At x=8,
		// inside the inner box, it flies left, away from the Player.
		minXBound = targetPosX - seeingLengthX * 2;
		maxXBound = targetPosX + seeingLengthX * 2;
		minYBound = targetPosY - seeingLengthY * 2;
		maxYBound = targetPosY + seeingLengthY * 2;

		minInnerXBound = targetPosX - seeingLengthX;
		maxInnerXBound = targetPosX + seeingLengthX;
		minInnerYBound = targetPosY - seeingLengthY;
		maxInnerYBound = targetPosY + seeingLengthY;


		if (ownPosX > minInnerXBound && ownPosX < maxInnerXBound && ownPosY > minInnerYBound && ownPosY < maxInnerYBound)
		{
			isPlayerOnRight = (ownPosX > targetPosX) ? false : true;
			isPlayerOnAbove = (transform.position.y > target.transform.position.y) ? false : true;

			iDirectX = (isPlayerOnRight) ? -1 : 1;
			iDirectY = isPlayerOnAbove ? -1 : 1;
		}
		else if (ownPosX < minXBound) {
			iDirectX = 1;
		}

		else if (ownPosX > maxXBound) {
			iDirectX = -1;
		}

		else if (ownPosY < minYBound) {
			iDirectY = 1;
		}

		else if (ownPosY > maxYBound) {
			iDirectY = -1;
		}
	}
}
