/*
 * A cage opened by an object named keyName. On the first contact, a key held by the player is
 * taken from PlayerAction and reparented to the cage. The key then slides toward a point beside
 * and above the cage. After that, points are awarded once, the Pigeon child is freed, and the cage
 * and key are destroyed with particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PigeonCage : MonoBehaviour
{

    //inspector
    public string keyName;
    public int itemPoint = 1;

    private bool isAddPoint;
    private bool isDone;
    private LevelMain levelMainScript;
    private LevelAudio levelMainAudio;

    // Use this for initialization
    void Start()
    {
        levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
        levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // isDone makes only the first matching contact start the sequence.
        if (other.name == keyName && !isDone)
        {
            isDone = true;
            StartCoroutine(DestroyAllObject(other.gameObject));
        }
    }

    void MakeDestroy(GameObject keyForUnlock)
    {
        if (itemPoint > 0 && !isAddPoint)
        {
            isAddPoint = true;
            levelMainScript.MakeItemPoint(itemPoint);
            levelMainAudio.PlaySound("audioItem");
        }
        // There must be a child named Pigeon with a Pigeon component. It is freed before the cage
        // is destroyed so it is not destroyed with it.
        transform.Find("Pigeon").GetComponent<Pigeon>().makeFree();
        levelMainScript.DestroyWithParticle(gameObject, "ParticleCard", true);
        levelMainScript.DestroyWithParticle(keyForUnlock, "ParticleShiny", true);
    }

    // coroutines
    IEnumerator DestroyAllObject(GameObject keyForUnlock)
    {
        // A parent named ObjectCheckAction marks a key the player is holding. It is released
        // first, so the player stops carrying it while it slides.
        if (keyForUnlock.transform.parent != null && keyForUnlock.transform.parent.name == "ObjectCheckAction") {
            keyForUnlock.transform.GetComponentInParent<PlayerAction>().MakeUnhold(keyForUnlock);
            keyForUnlock.transform.parent = this.gameObject.transform;
        }
        // A key to the left of the cage ends 0.4 units left of it, and any other key ends 0.4
        // units right.
        float xDirection = (keyForUnlock.transform.position.x < this.gameObject.transform.position.x) ? -0.4f : 0.4f;
        for (int i = 0; i < 15; i++)
        {
            // Each step covers 10% of the remaining distance, so 15 steps close about 1 − 0.9^15 ≈
            // 79% of the gap. The key reaches at most one step per frame.
            keyForUnlock.transform.position = Vector3.Lerp(new Vector3(keyForUnlock.transform.position.x, keyForUnlock.transform.position.y, keyForUnlock.transform.position.z), new Vector3(transform.position.x + xDirection, transform.position.y + 0.25f, transform.position.z), 0.1f);
            keyForUnlock.GetComponent<BoxCollider2D>().isTrigger = true;
            yield return new WaitForSeconds(0.01f);
        }
        MakeDestroy(keyForUnlock);
    }
}
