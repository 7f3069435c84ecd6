using UnityEngine;
using System.Collections;

/// <summary>
/// Pops up from below its parent platform at random times; stomping its head gives points and takes
/// one of the hits set by the parent.
/// </summary>
public class EnemyMole : MonoBehaviour
{
	private GameObject player;
	private Rigidbody2D playerRb;
	private PlayerControl playerControl;

	private int fullHealth;
	private float minWaitTime = 0.1f;
	private float maxWaitTime = 1.0f;
	private int directY = -1;

	private float minPosY;
	private float maxPosY;
	private float curPosY;

	private bool canDamage;
	private bool attackMode;
	private float ranVal;

	private LevelMain levelMainScript;
	private SpriteRenderer mySp;

	private float ranVal2;

	
	void Start ()
	{
		player = GameObject.Find("Player");
		playerRb = player.GetComponent<Rigidbody2D>();
		playerControl = player.GetComponent<PlayerControl>();
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();

		fullHealth = GetComponentInParent<OneItemHaveManyPoint>().havePoint;
		mySp = GetComponent<SpriteRenderer>();
		maxPosY = transform.position.y; // ...ASSUMOMG never move in y axis...
		// Travel spans the sprite height minus 0.1, so a sliver stays above minPosY.
		minPosY = (maxPosY - mySp.bounds.size.y) + 0.1f;
		Invoke("StartMole", 3f);
	}



	void StartMole ()
	{
		StartCoroutine(Mole());
	}

	void OnTriggerEnter2D (Collider2D other) //................................when run into mole...a Player can jump to the mole top
	{
		if (other.tag == "PlayerCheckAttack")
		{
			// ...attack from top
			if (playerRb.velocity.y < 0 && canDamage)
			{
				// ...this is just to make sure that player has been hit from the (head mole body) side...
				if (other.gameObject.transform.position.y >= transform.position.y + GetComponent<SpriteRenderer>().bounds.extents.y)
				{
					canDamage = false;
					attackMode = false;

					playerRb.velocity = new Vector2(playerRb.velocity.x, 0);
					playerRb.AddForce(new Vector2(0, playerControl.jumpForce), ForceMode2D.Impulse);

					levelMainScript.MakeItemPoint(1);

					fullHealth--;


					// ...more than 0 hp
					if (fullHealth>0)
					{
						// ...it become transpearent for a moment when player stand on head
						levelMainScript.SpawnParticle(gameObject, "ParticleCard", true);
						mySp.color = new Color(1, 1, 1, 0);
					}
					// ...equal or less than 0hp
					else
					{
						// Zero scale hides the mole and stops its collisions while the parent is
						// destroyed 2 s later.
						transform.localScale = Vector3.zero;
						levelMainScript.SpawnParticle(gameObject, "ParticleCard", true);
						transform.parent.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 0.5f, 0.5f, 1);
						Invoke("DestroyParent", 2f);
					}
				}
			}
		}
	}


	void OnCollisionEnter2D (Collision2D other) // ...when Moggle body is collisoned with player on air...
	{
		if (other.collider.tag == "Player" && attackMode) // ...only moment
		{
			player.GetComponent<PlayerHealth>().CollisonEnterStay(other.collider, true);
		}
	}



	void DestroyParent ()
	{
		levelMainScript.DestroyWithParticle(transform.parent.gameObject, "ParticleCard", true);
	}


		 //...MOLE'S POWERRRR!!! 
		   //...will go under platfor and come back in random time.
	IEnumerator Mole ()
	{
		while (true)
		{
			// Moves 0.1 every 0.02 s, about 5 units per second, in fixed steps that do not depend
			// on frame time.
			transform.position = new Vector2(transform.position.x, transform.position.y + directY * 0.1f);

			yield return new WaitForSeconds(0.02f);

			curPosY = transform.position.y;

			// ...Mole attack only somewhere around below bottom. The window is as wide as one 0.1
			// step, so every pass up or down lands in it.
			if (curPosY >= minPosY + 0.2f && curPosY <= minPosY + 0.3f)
			{
				if (directY > 0)
				{
					attackMode = true;
					canDamage = true;
				}
				else
				{
					attackMode = false;
					canDamage = false;
				}
			}
				// ...When the Mole reach a end point bound
			else if (curPosY >= maxPosY || curPosY <= minPosY)
			{
				directY *= -1; // ...detect direction (up or down)
				ranVal = Random.Range(minWaitTime, maxWaitTime);

				if (curPosY >= maxPosY)
				{
					yield return new WaitForSeconds(ranVal);
				}
				else
				{
					mySp.color = new Color(1, 1, 1, 1); // ....just in a case that player get head crushed.

					// Integer Random.Range excludes 3, giving a whole-number local x of -2..2.
					ranVal2 = Mathf.Floor(Random.Range(-2, 3)); // use floor so can go exact on target

					transform.localPosition = new Vector2(ranVal2, transform.localPosition.y); // move the range of border move...

					// Stays underground 3× the random wait, so 0.3 to 3 s before rising again.
					yield return new WaitForSeconds(3f * ranVal);


					attackMode = false; // ... lasgly it reset itself to attack mode false case that player did not do any harmful

					canDamage = false;

					yield return new WaitForSeconds(1f);
				}
			}
		}
	}
}
