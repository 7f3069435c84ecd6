/*
 * Makes a block that bounces a stomping player. When the player's attack collider enters while
 * falling, the player's vertical speed is reset and a jump impulse is applied. Once the block is
 * armed, the stomp also spawns two star-bomb effects, plays a breaking sound and destroys the
 * block.
 */
using UnityEngine;
using System.Collections;

public class BombPressItem : MonoBehaviour {

	LevelMain levelMain;
	public GameObject starBombCross;
	public GameObject starBombHV;
	PlayerControl playerControl;
	Rigidbody2D playerRb;
	GameObject player;
	bool isBomb=true;
	bool LockCoroutine;

	void Start () {
		player = GameObject.Find("Player");
		playerControl = player.GetComponent<PlayerControl>();
		playerRb = player.GetComponent<Rigidbody2D>();
		levelMain = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		// isBomb starts true and is cleared 0.2 s after Start, so a stomp in that window bounces
		// the player without breaking the block.
		Invoke("IsBombChange", 0.2f);
	}

	void IsBombChange(){
		isBomb = false;
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "PlayerCheckAttack"){
			// Only falling faster than 1 unit/s counts as a stomp; a y velocity of -0.5 is
			// ignored.
			if(playerRb.velocity.y < -1f){
				// Zeroing y first makes the bounce height the same whatever the fall speed.
				playerRb.velocity = new Vector2(playerRb.velocity.x, 0);
				playerRb.AddForce(new Vector2(0, playerControl.jumpForce), ForceMode2D.Impulse);
				playerControl.SetAnimator("toFall", false);
				playerControl.SetAnimator("toJump", true);
				playerControl.CheckGroundedDelay(false, 0.2f);
				if(isBomb == false){
					Instantiate(starBombCross, transform.position, Quaternion.identity);
					Instantiate(starBombHV, transform.position, Quaternion.identity);
					// Set at once so a second hit during the 0.1 s destroy delay does not spawn
					// the effects again.
					isBomb = true;
					levelMain.GetComponent<LevelAudio>().PlaySound("audioBroke");
					Destroy(gameObject, 0.1f);
				}
			}
		}
	}
	
	IEnumerator MakePlayerReflex(){
		if(LockCoroutine == false){
			LockCoroutine = true;
			int xReflex = (transform.position.x > player.transform.position.x) ? -1 : 1;
			player.GetComponentInParent<PlayerControl>().SetStatus("canMove", false, true);
			player.GetComponentInParent<Rigidbody2D>().velocity = new Vector2(xReflex * 1.3f, 2f);
			levelMain.GetComponent<LevelAudio>().PlaySound("audioReflex");
			yield return new WaitForSeconds(0.4f);
			LockCoroutine = false;
		}
	}
}
