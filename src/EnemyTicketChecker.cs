/*
 * When the object assigned as keyForUnlock enters its trigger, this checker takes it over. It
 * turns off its own polygon collider and frees the key from the player if it is held. It then
 * draws the key beside itself, removes its first child and the key with a sound and particles, and
 * keeps its sprite turned around for the sequence.
 */
using UnityEngine;
using System.Collections;

public class EnemyTicketChecker : MonoBehaviour
{
    public modes workFor;
    private LevelAudio levelMainAudio;
    private LevelMain levelMainScript;
    public GameObject keyForUnlock;

    private void Start()
    {
        levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
        levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == keyForUnlock)
            StartCoroutine(DestroyAllObject());
    }

    private void MakeDestroy()
    {
        Destroy(gameObject.transform.GetChild(0).gameObject);
        levelMainAudio.PlaySound("audioHeart");
        levelMainScript.DestroyWithParticle(keyForUnlock, "ParticleShiny", true);
    }

    private IEnumerator DestroyAllObject()
    {
        GetComponent<PolygonCollider2D>().enabled = false;

        // A key whose parent is named ObjectCheckAction is being held; MakeUnhold is called on the
        // PlayerAction above it before the key is reparented here.
        if (keyForUnlock.transform.parent != null && keyForUnlock.transform.parent.name == "ObjectCheckAction")
        {
            keyForUnlock.transform.GetComponentInParent<PlayerAction>().MakeUnhold(keyForUnlock);
            keyForUnlock.transform.parent = this.gameObject.transform;
        }

        float xDirection = (keyForUnlock.transform.position.x < this.gameObject.transform.position.x) ? -0.4f : 0.4f;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1f;
        transform.localScale = theScale;

        // Each of 15 steps moves the key 10% of the remaining way to a point 0.4 toward its
        // arrival side and 0.25 up, so about 0.9^15 ≈ 21% of the gap is left.
        for (int i = 0; i < 15; i++)
        {
            keyForUnlock.transform.position = Vector3.Lerp(new Vector3(keyForUnlock.transform.position.x, keyForUnlock.transform.position.y, keyForUnlock.transform.position.z),
                new Vector3(transform.position.x + xDirection, transform.position.y + 0.25f, transform.position.z), 0.1f);
            keyForUnlock.GetComponent<BoxCollider2D>().isTrigger = true;
            yield return new WaitForSeconds(0.01f);
        }

        MakeDestroy();
        yield return new WaitForSeconds(1f);

        theScale.x *= -1f;
        transform.localScale = theScale;
    }

    public enum modes
    {
        FerrisWheel, RollerRail, SkyLift, HauntedHouse, IceDome, WaterPark
    };
}
