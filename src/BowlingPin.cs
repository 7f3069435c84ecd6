/*
 * A pin that reacts to two kinds of contact and pays out once when it is knocked over. A colliding
 * enemy whose name lacks "owling" is stopped and pushed 0.1 units away. A "BowlingBall" sets the
 * pin's horizontal speed to 1.3 times the ball's. A trigger entry while the pin is tilted between
 * 60 and 300 degrees spawns its items, awards points and destroys it through LevelMain.
 */
using UnityEngine;

public class BowlingPin : MonoBehaviour
{
    public int itemPoint=1;
    public GameObject giveItem;
    public GameObject giveItem2;
    private bool isDestroyed;
    private Rigidbody2D myRb;
    private LevelMain levelMainScript;
    private LevelAudio levelMainAudio;

    void Start()
    {
        myRb = GetComponent<Rigidbody2D>();
        levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
        levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
    }


    void OnCollisionEnter2D(Collision2D collisionOther)
    {

        if (collisionOther.collider.tag == "Enemy")
        {
            if (collisionOther.gameObject.name.IndexOf("owling") == -1)
            {
                if (collisionOther.gameObject.GetComponent<Rigidbody2D>() != null)
                {
                    collisionOther.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                }

                int direction = 1;
                // direction is -1 when the pin is right of the enemy. For example, a pin at x 5
                // and an enemy at 4 moves the enemy to 3.9.
                if (transform.position.x > collisionOther.transform.position.x)
                {
                    direction = -1;
                }
                collisionOther.transform.position = new Vector2(collisionOther.transform.position.x + direction * 0.1F, collisionOther.transform.position.y);
            }
        }
        else if (collisionOther.gameObject.name == "BowlingBall")
        {
            myRb.velocity = new Vector2(collisionOther.gameObject.GetComponent<Rigidbody2D>().velocity.x * 1.3F, myRb.velocity.y);
        }
    }

    void OnTriggerEnter2D(Collider2D colliderOther)
    {
        if (transform.eulerAngles.z > 60)
        {
            if (transform.eulerAngles.z < 300)
            {
                // isDestroyed makes the payout happen once even when further trigger entries
                // arrive.
                if (!isDestroyed)
                {
                    isDestroyed = true;
                    if (giveItem)
                    {
                        Instantiate(giveItem, transform.position, Quaternion.identity);
                    }
                    if (giveItem2 != null)
                    {
                        Instantiate(giveItem2, transform.position, Quaternion.identity);
                    }
                    // Sound and points are given only for a positive itemPoint, so 0 spawns items
                    // without scoring.
                    if (itemPoint > 0)
                    {
                        levelMainAudio.PlaySound("audioItem");
                        levelMainScript.MakeItemPoint(itemPoint);
                    }
                    levelMainScript.DestroyWithParticle(gameObject, "ParticleCard",true);
                }
               
            }
        }
        
    }
}
