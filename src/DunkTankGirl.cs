/*
 * A character that falls when it touches the object named tankName and then resets itself. The
 * fall turns its collider into a trigger, plays the fall animation and sound, and starts Restart.
 * Restart shows the chair, freezes the body and flashes the sprite. After about 2.4 seconds it
 * returns the character to its start position and rotation with its original gravity. Touching the
 * player knocks them back and briefly blocks their movement, and enemies other than one named
 * DontPass are pushed 0.7 units away.
 */
using UnityEngine;
using System.Collections;

public class DunkTankGirl : MonoBehaviour 
{
	public string tankName;
	private bool isDone;
	private Animator myAnimator;
	private LevelAudio levelMainAudio;
	private LevelMain levelMainScript;
	private bool LockCoroutine;
	private Vector2 startPos;
	private float oldGavScale;
	private SpriteRenderer mySR;
	private bool isFlashed;

	void Start()
	{
		myAnimator = GetComponent<Animator> ();
		levelMainAudio = GameObject.Find ("LevelMain").GetComponent<LevelAudio>();
		levelMainScript = GameObject.Find ("LevelMain").GetComponent<LevelMain> ();
		startPos = transform.position;
		oldGavScale = GetComponent<Rigidbody2D> ().gravityScale;
		mySR = GetComponent<SpriteRenderer> ();
	}

	void OnCollisionStay2D(Collision2D other)
	{
		if (other.gameObject.name == tankName) 
		{
			// OnCollisionStay2D fires on every physics step while contact lasts; isDone makes the
			// fall start only once until Restart clears it.
			if(!isDone)
			{
				isDone = true;

				// don't collide with tank
				gameObject.GetComponent<Collider2D> ().isTrigger = true;

				// is fall animation
				myAnimator.SetBool ("toFall", true);

				// play audio
				levelMainAudio.PlaySound("audioWaterKick");

				StartCoroutine(Restart(other));
			}
		} 
		else if (other.collider.tag == "Player") 
		{
			StartCoroutine (MakePlayerReflex (other.gameObject));
		} 
		else if (other.collider.tag == "Enemy" && other.gameObject.name != "DontPass") 
		{
			// Pushes the enemy away from this object: if this object is to the enemy's right, the
			// enemy moves 0.7 units left.
			int xDirection = (transform.position.x > other.transform.position.x) ? -1 : 1;
			other.transform.position = new Vector2 (other.transform.position.x + (xDirection * 0.7f), other.transform.position.y);
		}

	}

	IEnumerator Restart(Collision2D other)
	{
		yield return new WaitForSeconds (0.2f);
		// active chair
		transform.parent.transform.Find("DunkTankChair").gameObject.SetActive(true);
		yield return new WaitForSeconds (0.2f);
		// Zero gravity and velocity hold the body in place while it waits to reset.
		GetComponent<Rigidbody2D> ().gravityScale = 0;
		GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		yield return new WaitForSeconds (1f);
		StartCoroutine (MakeFlash ());
		yield return new WaitForSeconds (1f);

		Vector3 currRot = transform.eulerAngles;
		currRot.z = 0f;
		transform.eulerAngles = currRot;
		// startPos was captured in Start, so the reset puts the object back where it was when the
		// scene began.
		transform.position = startPos;

		levelMainScript.SpawnParticle (gameObject, "ParticleShiny", true);

		isDone = false;
		gameObject.GetComponent<Collider2D> ().isTrigger = false;
		GetComponent<Rigidbody2D> ().gravityScale = oldGavScale;
		myAnimator.SetBool ("toFall", false);
	}

	IEnumerator MakePlayerReflex(GameObject player)
	{
		// Stay events repeat each step, so LockCoroutine drops contacts that arrive during the
		// 0.3-second knockback.
		if (!LockCoroutine) 
		{
			LockCoroutine = true;

			int xReflex = (transform.position.x > player.transform.position.x) ? -1 : 1;
			player.GetComponentInParent<PlayerControl> ().SetStatus ("canMove", false, false);
			// The knockback pushes 1.5 units per second horizontally away from this object and 4
			// upward.
			player.GetComponentInParent<Rigidbody2D> ().velocity = new Vector2 (xReflex * 1.5f, 4f);
			levelMainAudio.PlaySound ("audioReflex");

			yield return new WaitForSeconds (0.3f);
			player.GetComponentInParent<PlayerControl> ().SetStatus ("canMove", true, false);
			
			LockCoroutine = false;
		}
	}

	IEnumerator MakeFlash()
	{
		// isFlashed stops a second flash from overlapping. Ten 0.2-second cycles take about two
		// seconds, so the flashing continues after Restart's final one-second wait.
		if(!isFlashed)
		{
			isFlashed = true;
			for (int i = 0; i < 10; i++) 
			{
				mySR.color = new Color(1,1,1,0.5f);   
				yield return new WaitForSeconds (0.1f);
				mySR.color = new Color(1,1,1,1);
				yield return new WaitForSeconds (0.1f);
			}
			isFlashed = false;
		}
	}
}
