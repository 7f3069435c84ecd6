/*
 * A breakable box that can drop items. Breaking is enabled half a second after Start, when
 * CanDestroy also finds the player and its body. The box breaks when the player's attack trigger
 * enters it while falling, which bounces the player up, or when the player's head hits its
 * underside, which stops the player's rise. Both paths wait for the shared
 * ApplicationData.nextTimeBoxBreak, which only head hits move forward. MakeDestroy spawns either
 * one random item or the first two items, then removes the box with a particle effect.
 */
using UnityEngine;

public class CrackBox : MonoBehaviour {
	public GameObject giveItem;
	public GameObject giveItem2;
	public GameObject giveItem3;
	public GameObject giveItem4;
	public GameObject giveItem5;
	public bool randomItem;
	private GameObject instanceDeathEffect;
	private bool isDestroyed;
	private LevelMain levelMainScript;
	private bool canDestroy;
	private GameObject player;
	private Rigidbody2D playerRb;
	private float playerJump;
	private float playerExV;
	private float playerTop;
	private float playerLeft;
	private float playerRight;
	private float myLeft;
	private float myRight;
	private float myBottom;
	private int numRandomItem;	
	private PlayerControl playerControl;
	
	void Start () {
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		Invoke("CanDestroy",0.5f);
	}
	void CanDestroy() {
		canDestroy = true;
		player = GameObject.Find("Player");
		playerControl = player.GetComponent<PlayerControl>();
		playerRb = player.GetComponentInParent<Rigidbody2D>();
		// Adding half the player's sprite height less 0.2 to the player's y later gives an
		// estimate of the top of the head.
		playerExV = player.GetComponent<SpriteRenderer>().bounds.extents.y - 0.2f;
	}
	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "PlayerCheckAttack") {
			if(canDestroy && Time.time > ApplicationData.nextTimeBoxBreak) {
				// Only a fall faster than 1 unit per second breaks the box. Vertical speed is
				// zeroed before the jump impulse, so the bounce height does not depend on how fast
				// the player fell.
				if(playerRb.velocity.y < -1) {
					playerRb.velocity = new Vector2(playerRb.velocity.x,0);
					playerRb.AddForce(new Vector2(0,playerControl.jumpForce),ForceMode2D.Impulse);
					playerControl.SetAnimator("toFall",false);
					playerControl.SetAnimator("toJump",true);
					playerControl.CheckGroundedDelay(false,0.2f);
					MakeDestroy();
				}
			}
		}
	}
	void OnCollisionEnter2D(Collision2D other) {
		if(other.collider.tag == "Player") {
			if(canDestroy) {
				if(Time.time > ApplicationData.nextTimeBoxBreak) {
					playerTop = player.transform.position.y + playerExV;
					myBottom = transform.position.y - GetComponent<SpriteRenderer>().bounds.extents.y;
					myLeft = transform.position.x - GetComponent<SpriteRenderer>().bounds.extents.x;
					myRight = transform.position.x + GetComponent<SpriteRenderer>().bounds.extents.x;
					// The head must be below the box's bottom edge and within 0.2 units of its
					// width. For example, a box centred at x = 3 with a half-width of 0.5 accepts
					// a player x between 2.3 and 3.7.
					if(myBottom > playerTop) {
						if(myLeft < player.transform.position.x + 0.2f) {
							if(myRight > player.transform.position.x - 0.2f) {
								// Moving the shared gate half a second ahead stops the same bump
								// from breaking another box within that time.
								ApplicationData.nextTimeBoxBreak = Time.time + 0.5f;
								playerRb.velocity = new Vector2(playerRb.velocity.x,0);
								MakeDestroy();
							}
						}
					}
				}
			} else {
				// Touching before breaking is enabled pushes the player up at 4 units per second. The
				// body comes from the contact, as CanDestroy has not found it yet.
				playerRb = other.gameObject.GetComponentInParent<Rigidbody2D>();
				playerRb.velocity = new Vector2(playerRb.velocity.x,4.0f);
			}
		}
	}
	private void MakeDestroy() {
		if(!isDestroyed) {
			isDestroyed = true;
			// numRandomItem becomes the highest filled slot among 2 to 5; an empty slot below it
			// can still be picked and then drops nothing.
			if(randomItem && giveItem2 != null) {
				numRandomItem = 2;
				if(giveItem3 != null) {
					numRandomItem = 3;
				}
				if(giveItem4 != null) {
					numRandomItem = 4;
				}
				if(giveItem5 != null) {
					numRandomItem = 5;
				}
				int randomIndex = 0;
				// The int overload of Random.Range excludes its upper bound, so this picks 1 to
				// numRandomItem with equal chance. For example, with slots 2 and 3 filled it picks
				// 1, 2 or 3.
				randomIndex = Random.Range(1,(numRandomItem + 1));
				switch(randomIndex) {
				case 1:
					if(giveItem != null) Instantiate(giveItem,transform.position,Quaternion.identity);
					break;
				case 2:					
					Instantiate(giveItem2,transform.position,Quaternion.identity);
					break;
				case 3:					
					if(giveItem3 != null) Instantiate(giveItem3,transform.position,Quaternion.identity);
					break;
				case 4:					
					if(giveItem4 != null) Instantiate(giveItem4,transform.position,Quaternion.identity);
					break;
				case 5:					
					Instantiate(giveItem5,transform.position,Quaternion.identity);
					break;
				}
			} else {
				// Reached without random mode, or in random mode with giveItem2 empty; here the
				// first and second items both drop when set.
				if(giveItem) {
					Instantiate(giveItem,transform.position,Quaternion.identity);				
				}
				if(giveItem2 != null) {
					Instantiate(giveItem2,transform.position,Quaternion.identity);
					
				}
			}
			levelMainScript.DestroyWithParticle(this.gameObject,"ParticleBlockBreak",true);
		}
	}
}
