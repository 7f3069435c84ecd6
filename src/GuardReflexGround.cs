using System.Collections;
using UnityEngine;

/// <summary>
/// Added to "GroundGuard" by LevelMain.MakeGuard. The strip is tagged "Enemy", so PlayerHealth
/// already takes one heart when the player falls onto it; this then puts the player back at the
/// level's bottom edge and throws it up, so a fall costs that one heart and not the rest.
/// </summary>
public class GuardReflexGround : MonoBehaviour
{
    // The upward throw as a multiple of a normal jump's speed.
    public float reflexRatio = 1.5f;
    private float levelBottom;

    void Awake()
    {
        GameObject viewport = GameObject.Find("Viewport");
        levelBottom = viewport.transform.position.y - viewport.GetComponent<SpriteRenderer>().bounds.extents.y;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag == "Player")
        {
            StartCoroutine(ReflexUp(other.gameObject));
        }
    }

    IEnumerator ReflexUp(GameObject player)
    {
        // PlayerHealth handles the hit 0.06 s after contact and sets its own knockback velocity,
        // so the throw waits until that is done.
        yield return new WaitForSeconds(0.1f);
        // A player killed by this fall is left to LevelMain.MakeDeath.
        if (player != null && player.GetComponent<PlayerHealth>().currentHealth > 0)
        {
            Rigidbody2D playerRb = player.GetComponent<Rigidbody2D>();
            // The player fell down this column, so the level's bottom edge above it is clear.
            player.transform.position = new Vector3(player.transform.position.x, levelBottom, player.transform.position.z);
            // The speed a jump impulse gives (jumpForce / mass), set directly so repeated contacts
            // do not add up.
            playerRb.velocity = new Vector2(0, player.GetComponent<PlayerControl>().jumpForce * reflexRatio / playerRb.mass);
        }
    }
}
