/*
 * On its first collision the bullet spawns an explosion, moves far off-screen and is destroyed 0.5
 * s later; isHited makes later collisions do nothing.
 */
using UnityEngine;

public class CannonBullet : MonoBehaviour {
    private bool isHited;
    private LevelMain levelMain;

    void Awake() {
        levelMain = GameObject.Find("LevelMain").GetComponent<LevelMain>();
    }

    void OnCollisionEnter2D (Collision2D collision2DOther) {
        if (isHited == false) {
            isHited = true;
            levelMain.SpawnParticle(gameObject, "ParticleExplosion", true);
            transform.position = new Vector2(-500, 500);
            Destroy(gameObject, 0.5f);
        }
    }
}
