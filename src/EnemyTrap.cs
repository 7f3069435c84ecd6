/*
 * Runs a one-shot trap. While armed, the first CanHold, CanPull or Player collision disarms it,
 * plays the bite animation and sound, and shrinks its box collider. It then flashes until it is
 * removed with card particles. With stopOnInvisible it starts disarmed, arms when seen and disarms
 * 3 s after leaving view.
 */
using UnityEngine;
using System.Collections;

public class EnemyTrap : MonoBehaviour
{
    private Animator myAnim;
    private LevelAudio levelMainAudio;
    private LevelMain levelMainScript;
    public bool stopOnInvisible = true;
    private bool isEnable = true;
    private float exitTime = 0.5f;

    private void Start()
    {
        myAnim = GetComponent<Animator>();
        levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
        levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();

        if (stopOnInvisible)
            isEnable = false;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (isEnable)
        {
            if (other.collider.tag == "CanHold" || other.collider.tag == "CanPull" || other.collider.tag == "Player")
            {
                // Cleared first so that further contacts are ignored while it stays disarmed.
                isEnable = false;
                myAnim.SetBool("toBite", true);
                GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
                levelMainAudio.PlaySound("audioTrap");
                // exitTime / 10 gives 0.05 s per half blink; ten blinks of 0.1 s mean removal
                // comes 1 s, twice exitTime, after the bite.
                StartCoroutine(FlashDestroy(10, exitTime / 10));
            }
        }
    }

    private IEnumerator FlashDestroy(int numTimes, float delay)
    {
        SpriteRenderer sprites = GetComponent<SpriteRenderer>();
        for (int loop = 0; loop < numTimes; loop++)
        {
            sprites.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            yield return new WaitForSeconds(delay);
            sprites.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            yield return new WaitForSeconds(delay);
        }

        levelMainScript.DestroyWithParticle(this.gameObject, "ParticleCard", true);
    }

    private void MakeDisable()
    {
        isEnable = false;
    }

    private void OnBecameInvisible()
    {
        if (stopOnInvisible)
            Invoke("MakeDisable", 3f);
    }

    private void OnBecameVisible()
    {
        CancelInvoke("MakeDisable");
        isEnable = true;
    }
}
