using UnityEngine;

/// <summary>
/// Added to "AreaGuard" by LevelMain.MakeGuard. Whatever runs into the left or right wall is sent
/// back into the level at reflexX units per second; the roof only stops what hits it.
/// </summary>
public class GuardReflexSide : MonoBehaviour
{
    public float reflexX = 3f;
    private float leftEdge;
    private float rightEdge;

    void Awake()
    {
        // The walls touch the viewport's edges, see LevelMain.MakeGuard.
        GameObject viewport = GameObject.Find("Viewport");
        float halfWidth = viewport.GetComponent<SpriteRenderer>().bounds.extents.x;
        leftEdge = viewport.transform.position.x - halfWidth;
        rightEdge = viewport.transform.position.x + halfWidth;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        Rigidbody2D otherRb = other.gameObject.GetComponentInParent<Rigidbody2D>();
        if (otherRb != null)
        {
            // A collider reaching an edge (within 0.1) is touching that side wall.
            if (other.collider.bounds.min.x < leftEdge + 0.1f)
            {
                otherRb.velocity = new Vector2(reflexX, otherRb.velocity.y);
            }
            else if (other.collider.bounds.max.x > rightEdge - 0.1f)
            {
                otherRb.velocity = new Vector2(-reflexX, otherRb.velocity.y);
            }
        }
    }
}
