/*
 * Cycles a hand enemy through sinking, a hidden warp, rising and swinging. FixedUpdate moves it
 * between growPos and sinkPos, which are one sprite height apart. At the bottom it hides the
 * sprite, turns off damage, warps sideways and waits waitTime. At the top it turns damage on and
 * hands over to Swing, which re-enables movement when it finishes. Visibility toggles isEnable,
 * and cancelDisable voids a pending MakeDisable.
 */
using UnityEngine;
using System.Collections;

public class EnemyHand : MonoBehaviour
{
	public bool stopOnInvisible = true;
	public GameObject particleEarthRise;

	public float speed = 5f;
	private float growPos;
	private float sinkPos;
	private float iDirect = -1;
	/// <summary>
	/// The sign flips before each warp, so warps alternate, starting to the left. Example: with
	/// ranVal 0.8 the first warp is -2.4, and the next is +3 times its own ranVal.
	/// </summary>
	private float newWarpPos = 3f;
	private float handLong;

	private float waitTime = 2f;
	private float nextTime;
	private float ranVal;

	private bool isEnable = true;
	private bool LockCoroutine;
	private bool cancelDisable;

	private SpriteRenderer spRender;
	private Quaternion startRotation;

	// others -----------------------------------------------------

	void Awake ()
	{
		startRotation = transform.rotation;
		spRender = GetComponent<SpriteRenderer>();
		handLong = spRender.bounds.size.y;

		growPos = transform.position.y;
		sinkPos = growPos + iDirect * handLong;

		if (stopOnInvisible) isEnable = false;
	}



	void FixedUpdate ()
	{
		if (isEnable && Time.time > nextTime)
		{
			ranVal = Random.Range(0.5f, 1f);

			if (transform.position.y <= sinkPos)
			{
				iDirect = 1;
				nextTime = Time.time + waitTime;

				newWarpPos *= -1;
				transform.position = new Vector2(transform.position.x + newWarpPos * ranVal, transform.position.y);

				GetComponent<EnemyHealth>().SetStatus("canDamage", false);
				spRender.enabled = false;
				// The sprite reappears with the particle halfway through the wait, 1 second into
				// the 2 second pause.
				Invoke("MakeParticleEarthRise", waitTime / 2);
			}
			else
			if (transform.position.y >= growPos)
			{
				// The hand starts at growPos, so the first enabled step lands here and swings at
				// once.
				iDirect = -1;

				isEnable = false;
				GetComponent<EnemyHealth>().SetStatus("canDamage", true);
				StartCoroutine(Swing());
			}

			transform.position = new Vector2(transform.position.x, transform.position.y + iDirect * speed * Time.deltaTime);
		}
	}



	void MakeParticleEarthRise ()
	{
		Instantiate
		(
			particleEarthRise, 
			new Vector2(transform.position.x, growPos), 
			Quaternion.LookRotation (Vector3.up)
		);

		spRender.enabled = true;
	}



	IEnumerator Swing() // make hand swing back forth for check the Player collision
	{
		if (isEnable == false && LockCoroutine == false)
		{
			LockCoroutine = true;


			// Topspinning
			for (int i = 0; i < 5; i++)
			{
				// With equal deltaTime values, the loops of 5, 10 and 5 steps rotate back to the
				// starting angle.
				transform.Rotate(Vector3.forward, 180f * Time.deltaTime);
				yield return new WaitForSeconds(0.02f);
			}


			// topspinning back
			for (int i = 0; i < 10; i++)
			{
				transform.Rotate(Vector3.forward, -180f * Time.deltaTime);
				yield return new WaitForSeconds(0.02f);
			}


			// topspinning back again
			for (int i = 0; i < 5; i++)
			{
				transform.Rotate(Vector3.forward, 180f * Time.deltaTime);
				yield return new WaitForSeconds(0.02f);
			}

			// just reset for make sure 100% it will be same in any device
			transform.rotation = startRotation;





			yield return new WaitForSeconds(1f);

			LockCoroutine = false;
			isEnable = true;
		}
	}







	// make Enable and also Disable  ------------------------------------//
	void MakeDisable()
	{
		if (cancelDisable == false)
			isEnable = false;
	}



	void OnBecameInvisible ()
	{
		if (stopOnInvisible)
		{
			cancelDisable = false;
			Invoke("MakeDisable", 5f);
		}
	}



	void OnBecameVisible ()
	{
		// Uses a flag instead of CancelInvoke, so a pending MakeDisable still fires but does
		// nothing.
		isEnable = true;
		cancelDisable = true;
	}
}
