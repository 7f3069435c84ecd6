/*
 * A table that jumps around while a timer runs. A PlayerCheckAttack trigger entry starts the
 * sibling "Timer" animation and sound and launches the dance loop. Leaving the trigger stops the
 * timer 2.5 s later unless the player re-enters first. SetIsEnd ends the dance and blocks both a
 * restart and the stop sound.
 */
using System;
using System.Threading;
using UnityEngine;
using System.Collections;
using System.Linq.Expressions;


public class BullTable : MonoBehaviour
{
    private Rigidbody2D myRb;
    private float ranVal;
    private bool isEnable;
    private bool isEnd;
    private GameObject counter;
    private Animator counterAnim;
    private AudioSource counterAudio;
    private LevelAudio levelAudio;
    private IEnumerator dance;

    private float DirectX = 1F;

    void Start()
    {
        myRb = GetComponent<Rigidbody2D>();
        counter = transform.parent.Find("Timer").gameObject;
        counterAnim = counter.GetComponent<Animator>();
        counterAudio = counter.GetComponent<AudioSource>();
        levelAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
    }

    public void SetIsEnable(bool what)
    {
        isEnable = what;
    }

    public void SetIsEnd(bool what)
    {
        isEnd = what;
        if (isEnd)
        {
            isEnable = false;
            CancelInvoke("ResetCounter");
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "PlayerCheckAttack" && !isEnd)
        {
            CancelInvoke("ResetCounter");

            if (!isEnable)
            {
                StartCounter();
                // A loop still waiting from before the reset is stopped, so only one dances.
                if (dance != null)
                {
                    StopCoroutine(dance);
                }
                dance = MakeDance();
                StartCoroutine(dance);
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "PlayerCheckAttack")
        {
            CancelInvoke("ResetCounter");
            Invoke("ResetCounter",2.5F);
            
        }
    }

    void ResetCounter()
    {
        if (isEnable)
        {
            StopCounter();
        }
    }


    /// <summary>
    /// Every half second it flips direction and sets the velocity to (±7, 6) scaled by a random 0.8
    /// to 1.2, with a spin of 90 degrees per second the same way. For example, ranVal 1 after a
    /// flip to -1 gives (-7, 6) and -90. After each wait it clamps tilt and local x, and the loop
    /// ends once isEnable is false.
    /// </summary>
    IEnumerator MakeDance()
    {
        while (isEnable)
        {
            ranVal = UnityEngine.Random.Range(0.8F, 1.2F);
            DirectX = DirectX * -1;
            myRb.velocity = new Vector2(DirectX * ranVal * 7, ranVal * 6F);
            myRb.angularVelocity = DirectX * 90;
            yield return new WaitForSeconds(0.5F);

            // Tilts in (40, 90) snap to 40 and tilts in (270, 320) snap to 320. Angles between 90
            // and 270 are not touched.
            if (transform.eulerAngles.z > 40)
            {
                if (transform.eulerAngles.z < 90)
                {
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 40);
                }
            }

            if (transform.eulerAngles.z > 270)
            {
                if (transform.eulerAngles.z < 320)
                {
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 320);
                }
            }

            // Local x is held within -3 to 3 of the parent, so the table cannot dance away from
            // the timer.
            if (transform.localPosition.x > 3)
            {
                transform.localPosition = new Vector2(3, transform.localPosition.y);
            }
            else if (transform.localPosition.x < -3)
            {
                transform.localPosition = new Vector2(-3, transform.localPosition.y);
            }

        }
    }


    // counter action
    public void StartCounter()
    {
        counterAnim.SetBool("toStart", true);
        counterAudio.Play();
        isEnable = true;
    }

    /// <summary>
    /// Only an active, not-ended counter is stopped, so the damage sound plays once per run.
    /// </summary>
    public void StopCounter()
    {
        if (isEnable && !isEnd)
        {
            counterAnim.SetBool("toStart", false);
            counterAudio.Stop();
            isEnable = false;
            levelAudio.PlaySound("audioMiniDamage");
        }
    }

}
