/*
 * Floats a pickup upward at 0.6 units per second with a random sideways drift. When the Player
 * touches it after a 0.5 s delay, it calls MakeFly and destroys the pickup with a particle effect.
 * Hitting a solid platform, a stone or a pullable object reverses the drift once.
 */
using UnityEngine;

public class ItemBubble : MonoBehaviour
{
	private float xPosDirection; 
	private float xPosStart;
	private bool  addAlready;
	private LevelMain levelMainScript;
	private bool  isSlowMove;
	private float timeReady = 0.5f;

//-----------------------------------------------------------------------------------------------------	
	void Start()
	{
		timeReady += Time.time;
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		// The shared itemDirectionX flips on every spawn, so pickups spawned one after another
		// drift in opposite directions.
		ApplicationData.itemDirectionX *= -1;
		xPosDirection = ApplicationData.itemDirectionX;
		// The start offset is up to 30 frame times; at 60 fps, with a frame time of about 0.017 s,
		// that is up to about 0.5 units.
		xPosStart = Random.value * 30 * Time.deltaTime * xPosDirection;
		transform.position = new Vector2(transform.position.x + xPosStart, transform.position.y);
	}
	
//-----------------------------------------------------------------------------------------------------
	private void OnTriggerStay2D(Collider2D colliderOther)
	{
		if (colliderOther.tag == "Player" && Time.time > timeReady && !addAlready)
		{
			addAlready = true;
			colliderOther.GetComponent<PlayerControl>().MakeFly();
			levelMainScript.DestroyWithParticle(gameObject, "ParticleShiny", true);
		}
	}
	
	private void OnTriggerEnter2D(Collider2D colliderOther)
	{
		if (colliderOther.tag == "PlatformSolid" || colliderOther.tag == "Stone" || colliderOther.tag == "CanPull")
		{
			if (!isSlowMove && Time.time > timeReady)
			{
				isSlowMove = true;
				xPosDirection *= -1;
			}
		}
	}

//-----------------------------------------------------------------------------------------------------
	private void FixedUpdate()
	{
		transform.position = new Vector2(transform.position.x + (xPosDirection * 3.0f * Random.value * Time.deltaTime), 
		                                 transform.position.y + (0.6f * Time.deltaTime));
	}
	
}
