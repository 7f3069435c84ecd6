/*
 * Floats a pickup upward at 0.4 units per second, drifting away from the Player. When the Player
 * touches it after 0.5 s, it switches the character to playerSelect through SetUpPlayer and
 * destroys the pickup with a particle effect.
 */
using UnityEngine;

public class ItemChangeCharacter : MonoBehaviour
{
	public	int	playerSelect;
	
    private float xPosDirection; 
	private float xPosStart;
	private bool  addAlready;
	private LevelMain levelMainScript;
	private bool  isSlowMove;
	private GameObject player;
	private float timeReady = 0.5f;
	
	void Start()
	{
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		timeReady += Time.time;
		player = GameObject.Find("Player");
		// The pickup drifts right if it starts to the right of the player, and left otherwise.
		xPosDirection = transform.position.x > player.transform.position.x ? 1 : -1;
		xPosStart = Random.value * 30 * Time.deltaTime * xPosDirection;
		transform.position = new Vector2(transform.position.x + xPosStart, transform.position.y);
	}
	
	//-----------------------------------------------------------------------------------------------
	private void OnTriggerStay2D(Collider2D colliderOther)
	{
		if (colliderOther.tag == "Player" && Time.time > timeReady && !addAlready)
		{
			addAlready = true;
			colliderOther.gameObject.GetComponent<PlayerControl>().SetUpPlayer(playerSelect);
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
				// Instead of reversing, the first hit after the delay cuts the sideways drift to
				// 30 percent, and isSlowMove prevents any further cuts.
				xPosDirection *= 0.3f;
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------------
	private void FixedUpdate()
	{
		transform.position = new Vector2(transform.position.x + (xPosDirection * 3.0f * Random.value * Time.deltaTime), 
		                                 transform.position.y + (0.4f * Time.deltaTime));
	}
}
