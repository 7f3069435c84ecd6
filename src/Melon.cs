/*
 * A breakable item that only a fast rising object named KeyName can smash. On start it gets a
 * rightward speed of 5. A qualifying hit makes it a trigger, and after 0.1 s it awards its points
 * once. It then destroys itself and the hitting object, each with a particle effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Melon : MonoBehaviour
{


    //inspector
    public string KeyName = "Rocket";
    public int itemPoint = 1;

    private Rigidbody2D myRb;
    private bool isAddPoint;
    private bool isDone;
    private LevelMain levelMainScript;
    private LevelAudio levelMainAudio;

    // Use this for initialization
    void Start()
    {
        myRb = GetComponent<Rigidbody2D>();
        myRb.velocity = new Vector2(5, myRb.velocity.y);
        levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
        levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The collider that enters must be a child. The name check and the solid-collider check
        // apply to its parent, and isDone lets only the first valid hit count.
        if (!isDone && other.gameObject.transform.parent != null && other.gameObject.transform.parent.name == KeyName && !other.gameObject.transform.parent.GetComponent<Collider2D>().isTrigger)
        {
            // The parent must be rising faster than 5 units per second; slower or falling contacts
            // are ignored.
            if (other.gameObject.transform.parent.GetComponent<Rigidbody2D>().velocity.y > 5)
            {
                isDone = true;
                StartCoroutine(DestroyAllObject(other.gameObject.transform.parent.gameObject));
            }
        }
    }

    void MakeDestroy(GameObject keyForUnlock)
    {
        // With itemPoint at 0 or less, no score or sounds are given, but both objects are still
        // destroyed.
        if (itemPoint > 0 && !isAddPoint) {
            isAddPoint = true;
            levelMainScript.GetComponent<LevelMain>().MakeItemPoint(itemPoint);
            levelMainAudio.GetComponent<LevelAudio>().PlaySound("audioBroke");
            levelMainAudio.GetComponent<LevelAudio>().PlaySound("audioItem");
        }
        levelMainScript.DestroyWithParticle(gameObject, "ParticleShiny", true);
        levelMainScript.DestroyWithParticle(keyForUnlock, "ParticleExplosion", true);
    }

    // coroutines
    IEnumerator DestroyAllObject(GameObject keyForUnlock)
    {
        // Becoming a trigger first means the item no longer blocks anything during the short delay
        // before destruction.
        GetComponent<Collider2D>().isTrigger = true;
        yield return new WaitForSeconds(0.1f);
        MakeDestroy(keyForUnlock);
    }



}
