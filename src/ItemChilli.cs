/*
 * Floats a pickup upward at 0.6 units per second with a random sideways drift. When the Player
 * touches it after 0.5 s, it calls MakeStrong on the player's PlayerHealth and destroys the pickup
 * with a particle effect.
 */
using UnityEngine;

public class ItemChilli : MonoBehaviour
{
	private float xPosDirection; 
	private float xPosStart;
	private bool  addAlready;
	private LevelMain levelMainScript;
	private bool  isSlowMove;
	private float timeReady = 0.5f;
	
	void Start()
	{
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		timeReady += Time.time;
		// Shares itemDirectionX with the bubble pickup, so each spawn drifts opposite to the one
		// before it.
		ApplicationData.itemDirectionX *= -1;
		xPosDirection = ApplicationData.itemDirectionX;
		xPosStart = Random.value * 30 * Time.deltaTime * xPosDirection;
		transform.position = new Vector2(transform.position.x + xPosStart, transform.position.y);
	}
	
	//-----------------------------------------------------------------------------------------------
	private void OnTriggerStay2D(Collider2D colliderOther)
	{
		if (colliderOther.tag == "Player" && Time.time > timeReady && !addAlready)
		{
			addAlready = true;
			colliderOther.GetComponent<PlayerHealth>().MakeStrong();
			levelMainScript.DestroyWithParticle(gameObject, "ParticleShiny", true);
		}
	}
	
	private void OnTriggerEnter2D(Collider2D colliderOther)
	{
		if (colliderOther.tag == "PlatformSolid" || colliderOther.tag == "Stone" || colliderOther.tag == "CanPull")
		{
			// isSlowMove allows only one reversal, and hits during the first 0.5 s are ignored.
			if (!isSlowMove && Time.time > timeReady)
			{
				isSlowMove = true;
				xPosDirection *= -1;
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------------
	private void FixedUpdate()
	{
		transform.position = new Vector2(transform.position.x + (xPosDirection * 3.0f * Random.value * Time.deltaTime), 
		                                 transform.position.y + (0.6f * Time.deltaTime));
	}
}
