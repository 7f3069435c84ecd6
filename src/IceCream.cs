/*
 * Handles a thrown scoop when it hits something: it stops, changes sprite, plays a sound and
 * starts a short flash before it is destroyed. If the contact is the Player and the scoop is above
 * the top of the player's sprite, it deals damage once through PlayerHealth.
 */
using UnityEngine;
using System.Collections;

public class IceCream : MonoBehaviour 
{
	public Sprite iceCreamFall;

	private LevelAudio levelMainAudio;
	private bool  isMakeDamage;
	
// Collision Side -------------------------------------------------------------------------
	void Start()
	{
		levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
	}

	private void OnCollisionEnter2D(Collision2D collisionOther)
	{
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<SpriteRenderer>().sprite = iceCreamFall;
		levelMainAudio.PlaySound("audioIceCream");
		// With a delay of zero, each of the ten flashes only waits for following frames, so after
		// the 0.5 s pause the flashing lasts about twenty frames.
		StartCoroutine(FlashDestroy(10, 0));
		if (collisionOther.collider.tag == "Player")
		{
			if (this.transform.position.y > collisionOther.transform.position.y && !isMakeDamage)
			{
				// The scoop must be above the player's sprite top, so a side hit deals no damage,
				// and isMakeDamage limits each scoop to one hit.
				if (collisionOther.gameObject.GetComponent<SpriteRenderer>().bounds.max.y < this.transform.position.y)
				{
					isMakeDamage = true;
					collisionOther.gameObject.GetComponent<PlayerHealth>().CollisonEnterStay(gameObject.GetComponent<Collider2D>(), true);
				}
			}
		}
	}


	// Flash and Destroy ---------------------------------------------------------------------------
	private IEnumerator FlashDestroy(int numTimes, float delay)
	{
		SpriteRenderer sprites = GetComponent<SpriteRenderer>();
		yield return new WaitForSeconds(0.5f);
		for (int loop = 0; loop < numTimes; loop++)
		{
			sprites.color = new Color(1, 1, 1, 0.5f);
			yield return new WaitForSeconds(delay);
			sprites.color = new Color(1, 1, 1, 1);
			yield return new WaitForSeconds(delay);
		}  
		Destroy(this.gameObject);
	}
}
