/*
 * Gives a TNT a 12 s fuse starting at Start, after which Update passes it to
 * LevelMain.DestroyWithParticle with an explosion. Touching a CanHold, CanPull or Player collider
 * sets it off at once.
 */
using UnityEngine;

public class EnemyTnt : MonoBehaviour
{
    private float timeExplosionValue = 12f;
    private float timeExplosion;
    private LevelMain levelMain;

    private void Start()
    {
        levelMain = GameObject.Find("LevelMain").GetComponent<LevelMain>();
        transform.Rotate(Vector3.forward, 240f);
        timeExplosion = Time.time + timeExplosionValue;
    }

    private void Update()
    {
           if (Time.time > timeExplosion)
           {
                 levelMain.DestroyWithParticle(this.gameObject, "ParticleExplosion", true);

           }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag == "CanHold" || other.collider.tag == "CanPull" || other.collider.tag == "Player")
        {
            levelMain.SpawnParticle(this.gameObject, "ParticleExplosion", true);
            // Moved far away so it touches nothing else during the 0.5 s before Destroy.
            transform.position = new Vector2(-500f, 500f);
            Destroy(this.gameObject, 0.5f);
        }
    }
}
