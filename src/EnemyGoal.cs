/*
 * Patrols an enemy back and forth within walkLenght of its start x, moving only once it has become
 * visible, since isEnable starts false. When an object tagged CanHold hits it, the enemy turns its
 * collider into a trigger and throws the object back with a fixed velocity. LeftRight then
 * restores the solid collider, first flipping the sprite briefly if the object came from the side
 * the enemy faces.
 */
using UnityEngine;
using System.Collections;

public class EnemyGoal : MonoBehaviour
{
	public bool stopOnInvisible = true;

	private float facingOnStart;
	private float minX;
	private float maxX;
	private float walkLenght = 2f;
	private float directX = 1f;
	private float speed = 3f;

	private bool LockCoroutine;

	private bool isEnable;



	void Start ()
	{
		facingOnStart = gameObject.transform.localScale.x;

		minX = transform.position.x - walkLenght;
		maxX = transform.position.x + walkLenght;

		if (stopOnInvisible)
			isEnable = false;
	}



	void FixedUpdate ()
	{
		if (isEnable)
		{
			transform.position = new Vector2(transform.position.x + directX * Time.deltaTime * speed, transform.position.y);

			// ...it will turn around when walk reaches to end bound.
			if (transform.position.x > maxX || transform.position.x < minX)
			{
				directX *= -1;
			}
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
		isEnable = true;
	}







	void OnCollisionEnter2D (Collision2D	other)
	{
		if (other.collider.tag == "CanHold") // ....check with touch object tag
		{
			GetComponent<BoxCollider2D>().isTrigger = true;

			// facingOnStart is the start scale.x, so it sets both the direction and the strength
			// of the throw. Example: a scale of 1 gives (-6, 5).
			other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(-6*facingOnStart, 5f);

			StartCoroutine(LeftRight(other.transform.position.x));
		}
	}



	IEnumerator LeftRight(float otherPosX)
	{
		if (LockCoroutine == false)
		{
			// While a run is in progress, a new hit does not start another; the running one
			// restores the collider.
			LockCoroutine = true;

			if ( (facingOnStart > 0 && otherPosX > transform.position.x) || (facingOnStart < 0 && otherPosX < transform.position.x))
			{
				transform.localScale = new Vector3 (transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				yield return new WaitForSeconds(0.2f); // ...just wait for a little
				transform.localScale = new Vector3 (transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
			}

			GetComponent<BoxCollider2D>().isTrigger = false;

			LockCoroutine = false;
		}
	}
}
