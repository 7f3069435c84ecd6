using UnityEngine;
using System.Collections;

/// <summary>
/// Shared health and contact rules for enemies: stomping hurts them, strong mode hurts on touch,
/// otherwise the player is knocked back.
/// </summary>
public class EnemyHealth : MonoBehaviour
{
	private float currentHealth;
	public float fullHealth = 1f;
	private bool canDamage;
	private bool isDelayDamage;
	private bool canAttack;
	private bool isDead;
	private bool isAddPoint;

	public int itemPoint;
	public GameObject giveSprite;
	public bool noDestroyAfterDead;

	private string startTag;
	private GameObject instanceDeathEffect;

	private LevelAudio levelMainAudio;
	private LevelMain levelMainScript;

	private GameObject player;
	private PlayerControl playerControl;
	private PlayerHealth playerHealth;
	private Rigidbody2D playerRb;
	private Rigidbody2D enemyRb;
	private int xReflex;
	private int xReflex2 = 1;


	// ---------------------- others ------------------------------ //
	void Start ()
	{
		currentHealth = fullHealth;

		levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();

		player = GameObject.Find("Player");
		playerControl = player.GetComponent<PlayerControl>();
		playerHealth = player.GetComponent<PlayerHealth>();
		playerRb = player.GetComponent<Rigidbody2D>();

		// there are Enemy that can not have a body comp
		if (GetComponent<Rigidbody2D>() != null)
			enemyRb = GetComponent<Rigidbody2D>();

		// Damage is enabled 0.05 s after start and attack 0.05 s after that, so overlaps at scene
		// start do nothing.
		StartCoroutine(DelayBeginDamage());
	}



	IEnumerator DelayBeginDamage ()
	{
		// just delay player from make enemy get damage when start scene.

		yield return new WaitForSeconds(0.05f);

		canDamage = true;

		yield return new WaitForSeconds(0.05f);

		canAttack = true;
	}







	// - SPECIAL FUNCTION - //
	// set status
	public void SetStatus(string status, bool value)
	{
		switch (status)
		{
			case "canDamage" : canDamage = value; break;
			case "isDead" : isDead = value; break;
			case "canAttack" : canAttack = value; break;
			default : break;
		}
	}




	// - SPECIAL FUNCTION - //
	// get Status
	public bool GetStatus(string status)
	{
		switch (status)
		{
			case "canDamage" : return canDamage;
			case "isDead" : return isDead;
			case "canAttack" : return canAttack; 
			default : return false;
		}
	}







	// this is for check when Player is Attack in Strong mode.
	void OnCollisionEnter2D (Collision2D other) // ... it is collison...
	{
		// hit to Player
		if (other.collider.tag == "Player") // ... find player
		{
			if ((playerHealth != null) && playerHealth.GetStatus("strongMode")) // do claster just for make sure is avaible, So no error anymore.
			{
				AddDamage(1f);
			}
		}
	}




	void OnTriggerExit2D (Collider2D other)
	{
		if (other.tag == "PlayerCheckAttack")
		{
			CancelInvoke("DelayCanAttack"); 
			// Re-arms attack 0.6 s after the stomp checker leaves; a new exit restarts the timer.
			Invoke("DelayCanAttack", 0.6f); 
		}
	}



	void DelayCanAttack() {
			canAttack = true;
	}



	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "PlayerCheckAttack")
		{
			canAttack = false;

			// A stomp during the post-hit blink bounces the player away instead of dealing more
			// damage.
			if (canDamage && !isDelayDamage)
			{
				// Zeroing vertical speed first makes every stomp bounce the same height whatever
				// the fall speed.
				playerRb.velocity = new Vector2(playerRb.velocity.x, 0);
				playerRb.AddForce(new Vector2(0, playerControl.jumpForce), ForceMode2D.Impulse);

				AddDamage(1f);
			}
			else
			{
				StartCoroutine(MakePlayerReflex(other.gameObject)); // reflex then to damage player
			}

			playerControl.SetAnimator("toFall", false);
			playerControl.SetAnimator("toJump", true);
			// Player animation is set to a jump on every stomp contact, whether or not damage was
			// dealt.
			playerControl.CheckGroundedDelay(false, 0.2f);
		}
	}



	IEnumerator MakePlayerReflex (GameObject player)
	{
		xReflex = transform.position.x > player.transform.position.x ? -1 : 1;

		playerControl.SetStatus("canMove", false, true);  // let player can't move
		// Sends the player 5 units/s away from the enemy side and 6 up, replacing any velocity
		// they had.
		playerRb.velocity = new Vector2(xReflex * 5, 6);  // make velocity reset (for no bug), make new velocity (for reflex to back)
		levelMainAudio.PlaySound("audioReflex");

		yield return new WaitForSeconds(0.4f); // wait...
	}







	public void AddDamage(float damage) // when player attack Enemy with health system apply
	{
		// While canDamage is false, calls are ignored, so damage cannot land during the blink or
		// before the start delay.
		if (canDamage) // for make sure that other object can not set current health.
		{
			currentHealth -= damage;

			if (currentHealth <= 0)
			{
				MakeDead();
			}
			else
			{
				StartCoroutine(AnimDamage());                 
			}
		}
	}
	public float GetCurrentHealth() { return currentHealth;		}








	void MakeDead()
	{
		// isDead makes sure points, drops and destruction happen once even if MakeDead is reached
		// again.
		if (isDead == false) // for make sure that foo was not aleady dead.
		{
			isDead = true;

			if (itemPoint > 0 && !isAddPoint)
			{
				isAddPoint = true;

				levelMainAudio.PlaySound("audioItem");
				levelMainScript.MakeItemPoint(itemPoint);

				// Objects not tagged Enemy are destroyed here with a shiny effect when they give
				// points.
				if (gameObject.tag != "Enemy")
				levelMainScript.DestroyWithParticle(gameObject, "ParticleShiny", true); 
			}

			if (noDestroyAfterDead)
				StartCoroutine(AnimDead());
			else
			{
				RandomSpawnItem();

				levelMainScript.DestroyWithParticle(gameObject, "ParticleCard", true);
			}

			if (giveSprite != null)
				Instantiate(giveSprite, transform.position, Quaternion.identity);
		}
	}



	void RandomSpawnItem () //...this is to Random Item or a object to spawn when enemy is die
	{
		// Random.Range with ints excludes 10, so values 0..9; 0 or 1 gives a 20% drop chance.
		int ranVal = Random.Range(0, 10);

		// it will spawn only 2 of item in 10 times
		// if not up to this chance, it just destroy.
		if (ranVal <= 1)
		{
			levelMainScript.SpawnParticle(gameObject, "ParticleShiny", true);
			levelMainScript.SpawnObject(gameObject, "itemGift");
		}
	}





	// anim -----------------------//
	IEnumerator AnimDamage()
	{
		// Both flags go off for the whole blink and come back on the last of the 6 loops, about 2
		// s in.
		canAttack = false;
		canDamage = false;
		isDelayDamage = true;

		levelMainAudio.PlaySound("audioMiniDamage");
		SpriteRenderer sprites = GetComponent<SpriteRenderer>();

		int maxLoopTime = 6;
		for (int loop = 0; loop < maxLoopTime; loop++)
		{
			if (loop >= maxLoopTime-1) {canAttack = true; canDamage = true;}

			// From the fourth loop on, an enemy with a body is shoved alternately left and right
			// at 6 units/s.
			if (loop >= maxLoopTime/2 && enemyRb != null)
			{
				xReflex2 *= -1;
				enemyRb.velocity = new Vector2(xReflex2 * 6, 3);
			}

			sprites.color = new Color(sprites.color.r, sprites.color.g, sprites.color.b, 0.5f);
			yield return new WaitForSeconds(0.2f);
			sprites.color = new Color(sprites.color.r, sprites.color.g, sprites.color.b, 1);
			yield return new WaitForSeconds(0.2f);
		}

		if (enemyRb != null)
			enemyRb.velocity = Vector2.zero;

		isDelayDamage = false;
	}

	IEnumerator AnimDead()
	{
		canAttack = false;
		canDamage = false;

		levelMainAudio.PlaySound("audioBroke");
		// Squashes down by 0.2 and shifts down by the same amount, then restores both, for a brief
		// crush.
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y - 0.2f, transform.localScale.z);
		transform.position = new Vector2(transform.position.x, transform.position.y - 0.2f);

		yield return new WaitForSeconds(0.2f);

		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y + 0.2f, transform.localScale.z);
		transform.position = new Vector2(transform.position.x, transform.position.y + 0.2f);

		SpriteRenderer sprites = GetComponent<SpriteRenderer>();

		// make red for a sec
		sprites.color = new Color(1, 0, 0, 1);

		// blink
		for (int loop = 0; loop < 8; loop++)
		{
			sprites.color = new Color(sprites.color.r, sprites.color.g, sprites.color.b, 0.5f);
			yield return new WaitForSeconds(0.2f);
			sprites.color = new Color(sprites.color.r, sprites.color.g, sprites.color.b, 1);
			yield return new WaitForSeconds(0.2f);
		}

		// get back original color
		sprites.color = new Color(1, 1, 1, 1);
	}
}
