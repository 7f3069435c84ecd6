using UnityEngine;

/// <summary>
/// Container holding an object handed to it (BossDummy fills spawnObject). A stomp by the player,
/// or a bump from the player or a thrown object, lets it out at the container's position.
/// </summary>
public class SpawnOnHit : MonoBehaviour
{
    public GameObject spawnObject;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "PlayerCheckAttack")
        {
            MakeSpawn();
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag == "Player" || other.collider.tag == "CanHold")
        {
            MakeSpawn();
        }
    }

    void MakeSpawn()
    {
        // Each handed object comes out once; an empty container ignores hits until it is handed
        // another.
        if (spawnObject != null)
        {
            Instantiate(spawnObject, transform.position, Quaternion.identity);
            spawnObject = null;
        }
    }
}
