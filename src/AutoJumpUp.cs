/*
 * When the object tagged PlayerCheckAttack enters this trigger, launches the object named "Player"
 * upward with its own jumpForce and switches its animator to the jump state.
 */
using UnityEngine;

public class AutoJumpUp : MonoBehaviour {
	PlayerControl playerControl;
	Rigidbody2D playerRb;
	GameObject player;

	void Start () {
		player=GameObject.Find("Player");
		playerControl=player.GetComponent<PlayerControl>();
		playerRb=player.GetComponent<Rigidbody2D>();
	}
	
	void Update () {

	}

	void OnTriggerEnter2D(Collider2D collision){
		if (collision.tag=="PlayerCheckAttack") {
			// Zeroing the vertical speed first makes the bounce height the same however fast the
			// player was falling.
			playerRb.velocity=new Vector2(playerRb.velocity.x,0f);
			playerRb.AddForce(new Vector2(0,playerControl.jumpForce),ForceMode2D.Impulse);
			playerControl.SetAnimator("toFall",false);
			playerControl.SetAnimator("toJump",true);
			playerControl.CheckGroundedDelay(false, 0.2f);
		}
	}
}
