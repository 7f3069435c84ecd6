/*
 * Tracks the player's hit points, temporary invulnerability and power-up mode, and drives the HUD,
 * sounds, animator and death through LevelMain. CheckDamage (from enemy contacts) and MakeDamage
 * (from other scripts) pass hits to AddDamage, freeze movement for 0.4 s and start a blinking
 * window in which canDamage is false. MakeStrong starts a timed mode that also holds canDamage
 * false. Other scripts read or set both flags through the string-keyed GetStatus and SetStatus.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealth : MonoBehaviour 
{
	private bool canDamage = false;
	private bool strongMode = false;
	public int fullHealth = 3;
	private float strongLengthTime = 15f;  //PowerUp
	public int currentHealth;

	/// <summary>
	/// True while a StongMode loop runs; later MakeStrong calls only push strongTimeEnd forward.
	/// </summary>
	private bool LockCoroutine;
	private float strongTimeEnd;

	private GameObject levelMain;
	private Animator playerAnimator;
	private Rigidbody2D myRb;
	private LevelAudio levelAudio;
	private PlayerControl playerControl;
	private PlayerAction playerAction;
	private LevelMain levelMainScript;

	/// <summary>
	/// Stops overlapping CheckDamage runs, since collision stay events can start one every physics
	/// step.
	/// </summary>
	private bool isLockCheckDamage;

	void Start () 
	{
		playerAnimator = this.GetComponent<Animator>();
		levelMain = GameObject.Find("LevelMain");
		levelMainScript = levelMain.GetComponent<LevelMain>();
		levelAudio = levelMain.GetComponent<LevelAudio>();
		myRb = this.GetComponent<Rigidbody2D>();
		playerControl = this.GetComponent<PlayerControl>();

		// The PlayerAction lookup is deferred 2 s; until then AddDamage skips MakeUnhold.
		Invoke("MakePlayerAction", 2f);

        // With a cut scene pending the player starts unable to take damage.
        canDamage = (ApplicationData.haveCutScene) ? false : true;

		if (PlayerPrefs.HasKey("isCheat10Heart"))
		{
			if (PlayerPrefs.GetInt("isCheat10Heart") == 1)
			{
				fullHealth = 5;
			}
		}
        currentHealth = fullHealth;

        // Health carried over a warp replaces full health only when it is positive, and only in
        // the level the warp leads to.
        if (!ApplicationData.haveCutScene && ApplicationData.healthBeforeWarp > 0)
        {
            currentHealth = ApplicationData.healthBeforeWarp;
        }
        ApplicationData.healthBeforeWarp = 0;

        Invoke("StartHUDUpdate", 0.5f);
	}

	void StartHUDUpdate()
	{
		levelMainScript.HealthHUDUpdate(currentHealth);
	}
		
	void MakePlayerAction()
	{
		playerAction = transform.Find("ObjectCheckAction").gameObject.GetComponent<PlayerAction>();
	}

	public void SetStatus(string status, bool value)
	{
		switch (status)
		{
		case "canDamage":
			canDamage = value;
			break;
		case "strongMode":
			strongMode = value;
			break;
		}
	}

	public bool GetStatus(string status)
	{
		switch (status)
		{
		case "canDamage":
			return canDamage;
		case "strongMode":
			return strongMode;
		}

		// Unrecognised names read as false, and SetStatus ignores them.
		return false;
	}

	void OnCollisionEnter2D(Collision2D other)
	{
        CollisonEnterStay(other.collider);
    }

    void OnCollisionStay2D(Collision2D other)
    {
        CollisonEnterStay(other.collider);
    }

    public void CollisonEnterStay(Collider2D other, bool callFromOther=false)
    {
        // callFromOther lets another script send any collider through the same path without the
        // Enemy tag.
        if (other.tag == "Enemy" || callFromOther == true)
        {
            if (canDamage == true)
            {
                StartCoroutine(CheckDamage(other.gameObject));
            }
        }
    }

	IEnumerator CheckDamage(GameObject other)
	{
		if (isLockCheckDamage == false)
		{
			isLockCheckDamage = true;
			
			yield return new WaitForSeconds(0.06f);  //for check spiked first
			
			if (other != null)
			{
				EnemyHealth enemyHealth = other.GetComponent<EnemyHealth>();
				// Objects with no EnemyHealth count as attackers; an enemy hurts only while its
				// canAttack status is true.
				if (enemyHealth == null || enemyHealth.GetStatus("canAttack") == true)
				{
					playerControl.SetStatus("canMove", false);  //for damage
					
					// canDamage is checked again because the 0.06 s wait may have overlapped a
					// blink window or strong mode.
					if (canDamage == true)
					{
						AddDamage(1, other);
						// 12 blinks of 0.07 s off and 0.07 s on keep the player invulnerable for
						// about 1.68 s.
						StartCoroutine(DelayDamage(12, 0.07f));
						yield return new WaitForSeconds(0.4f);
					}
					
					// Reached even when no damage was applied, so in that case the freeze set
					// above is lifted at once.
					DelayCanMove();
				}
			}

			// The lock is held 0.04 s longer, also when the object was destroyed during the wait.
			yield return new WaitForSeconds(0.04f);

			isLockCheckDamage = false;
		}
	}

    public void MakeDamage(int damage, Collider2D other)
    {
        playerControl.SetStatus("canMove", false);  //for damage

        if (canDamage == true)
        {
            AddDamage(damage, other.gameObject);
            StartCoroutine(DelayDamage(12, 0.07f));
            Invoke("DelayCanMove", 0.4f);
        }
    }

	void DelayCanMove()
	{
		// A dead player stays frozen.
		if (currentHealth > 0)
		{
			playerControl.SetStatus("canMove", true);
		}
	}

	void ReflexDamage(GameObject other)
	{
		// Pushes away from the source: a source left of the player gives velocity (3, 5), one at
		// or to the right of it gives (-3, 5).
		int xForce = (other.transform.position.x < this.transform.position.x) ?1 :-1;
		myRb.velocity = new Vector2(xForce*3, 5f);
	}

	IEnumerator DelayDamage(int numTimes, float delay)
	{ 
		// Skipped if already invulnerable, so overlapping calls neither extend nor restart the
		// blinking.
		if (canDamage == true)
		{
			canDamage = false;
			
			SpriteRenderer sprites = this.GetComponent<SpriteRenderer>();
			for (int loop=0; loop<numTimes; loop++)
			{
				sprites.color = new Color(sprites.color.r, sprites.color.g, sprites.color.b, 0.5f);
				yield return new WaitForSeconds(delay);
				sprites.color = new Color(sprites.color.r, sprites.color.g, sprites.color.b, 1f);
				yield return new WaitForSeconds(delay);
			}

			canDamage = true;
		}
	}

	public void AddFullHealth(int healthPoint)
	{
		fullHealth = fullHealth + healthPoint;
	}

	public void AddHealth(int healthPoint)
	{
		currentHealth = currentHealth + healthPoint;
		// Capped only from above: adding 2 at 2 of 3 gives 3.
		if (currentHealth >= fullHealth)
		{
			currentHealth = fullHealth;
		}
		levelMainScript.HealthHUDUpdate(currentHealth);
		StartCoroutine(Glow(4, 0.1f));
	}

	IEnumerator Glow(int numTimes, float delay)
	{ 
		for (int loop=0; loop<numTimes; loop++)
		{
			// Each pulse scales up by 5 % for 0.1 s and back, so four pulses take 0.8 s.
			transform.localScale *= 1.05f;
			yield return new WaitForSeconds(delay);
			transform.localScale /= 1.05f;
			yield return new WaitForSeconds(delay);
		}
	}

	public void AddDamage(int damage, GameObject otherGameObject)
	{
		if (damage > 0)
		{
			currentHealth = currentHealth - damage;
			levelMainScript.HealthHUDUpdate(currentHealth);

			if (playerAction != null)
			{
				playerAction.MakeUnhold();
			}
            playerAnimator.SetBool("toJump",false);
            playerAnimator.SetBool("toSwim",false);
            playerAnimator.SetBool("toFall",true);

			// At zero or below the death path runs and playerDead is set; above zero the player is
			// knocked back instead.
			if (currentHealth <= 0)
			{
				levelAudio.PlaySound("audioDamage");
				levelAudio.SoundMainMute(true);  //for mute sound
				levelAudio.PlaySound("audioDead");
				this.GetComponent<SpriteRenderer>().color = new Color (1f, 0f, 0f, 1f);  //red

				playerControl.SetStatus("playerDead", true);
				playerAnimator.SetBool("toDead", true);
				levelMainScript.MakeDeath();
			}
			else if (currentHealth > 0)
			{
				levelAudio.PlaySound("audioDamage");
				ReflexDamage(otherGameObject);
			}
		}	
	}

	public void MakeStrong()
	{
		StartCoroutine(StongMode());
	}

	IEnumerator StongMode()
	{
		levelAudio.PlaySoundIntime("audioStrong", "audioLevel", strongLengthTime);
		strongTimeEnd = Time.time + strongLengthTime;
		// Each call sets the end time to 15 s from now, but only the first call runs the loop,
		// which picks up the new end time on its next check.
		if (LockCoroutine == false)
		{
			float delay = 0.1f;
			LockCoroutine = true;
			SpriteRenderer sprites = GetComponent<SpriteRenderer>();
			// Each 0.3 s cycle reasserts canDamage false and strongMode true, overriding any
			// DelayDamage or SetStatus change made in between.
			while(strongTimeEnd > Time.time)
			{   
				canDamage = false;
				strongMode = true;
				sprites.color = new Color(1f, 0f, 0f, 0.8f); 
				yield return new WaitForSeconds(delay);
				sprites.color = new Color(0f, 1f, 0f, 0.8f);
				yield return new WaitForSeconds(delay);
				sprites.color = new Color(0f, 0f, 1f, 0.8f);
				yield return new WaitForSeconds(delay);
			}
			sprites.color = new Color(1f, 1f, 1f, 1f);
			yield return new WaitForSeconds(5f*delay);
			canDamage = true;
			strongMode = false;
			LockCoroutine = false;
		}
	}
}
