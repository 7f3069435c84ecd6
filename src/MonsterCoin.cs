/*
 * A pickup with two modes, set by MakeItem and MakeAttack. In item mode, the first player contact
 * awards itemPoint, plays a sound and destroys it with particles. In attack mode, player contact
 * goes to PlayerHealth as a hit instead.
 */
using UnityEngine;

public class MonsterCoin : MonoBehaviour
{

    public int itemPoint = 1;

    private bool isAddPoint;
    private LevelMain levelMainScript;
    private LevelAudio levelMainAudio;
    private bool attackMode;
    private GameObject player;
    private PlayerHealth playerHealth;

    // Use this for initialization
    void Start()
    {
        player = GameObject.Find("Player");
        playerHealth = player.GetComponent<PlayerHealth>();
        levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
        levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // attackMode starts false, so the object behaves as an item until MakeAttack is called.
        if (attackMode) {
            if (other.tag == "Player") {
                playerHealth.CollisonEnterStay(other, true);
            }
        } else {
            // isAddPoint stops the points from being awarded twice if a second trigger event comes
            // before the object is gone.
            if (other.tag == "Player" && !isAddPoint) {
                isAddPoint = true;
                levelMainAudio.GetComponent<LevelAudio>().PlaySound("audioItem");
                levelMainScript.MakeItemPoint(itemPoint);
                levelMainScript.DestroyWithParticle(gameObject, "ParticleShiny", true);
            }
        }
    }

    public void MakeItem()
    {
        attackMode = false;
    }

    public void MakeAttack()
    {
        attackMode = true;
    }

}
