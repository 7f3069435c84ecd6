/*
 * Keeps a bomb's parent object hovering 2.5 units above the camera. When MakePlayerDeath is
 * called, it either harms the player or awards a score, depending on workFor. On its first
 * appearance it enables its Animator after 1 s. In ChampoinShip mode it also shows the HUD's
 * TextCaution with round and player numbers from ApplicationData, fading it in and then out 4 s
 * later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnemyTimeBomb : MonoBehaviour
{
    public modes workFor;
    private LevelMain levelMain;
    private Transform camTrans;
    private Animator myAnimator;
    private AudioSource myAudioSource;
    private GameObject cam;
    private GameObject player;
    private bool isEnable;
    private GameObject textCaution;

    private void Start()
    {
        player = GameObject.Find("Player");
        levelMain = GameObject.Find("LevelMain").GetComponent<LevelMain>();

        cam = GameObject.Find("Main Camera");
        camTrans = cam.GetComponent<Camera>().transform;

        myAnimator = GetComponent<Animator>();
        myAudioSource = GetComponent<AudioSource>();
    }

    private void FixedUpdate()
    {
        // Lerping by Time.deltaTime (0.02 at that fixed step) closes 2% of the gap each physics
        // step, so the bomb trails the camera smoothly.
        transform.parent.position = Vector2.Lerp(transform.parent.position, new Vector2(camTrans.position.x, camTrans.position.y + 2.5f), Time.deltaTime);
    }

    public void MakePlayerDeath()
    {
        // ChampoinShip mode scores and removes the bomb with shiny particles and does no harm to
        // the player.
        if (workFor == modes.ChampoinShip)
        {
            levelMain.MakeScore();
            levelMain.DestroyWithParticle(transform.parent.gameObject, "ParticleShinyBig", true);
        }
        else
        {
            // A kinematic player body is not damaged; the bomb is removed with shiny particles
            // instead of an explosion.
            if (!player.GetComponent<Rigidbody2D>().isKinematic)
            {
                if (player.GetComponent<PlayerHealth>().currentHealth > 0)
                {
                    player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    player.GetComponent<PlayerControl>().SetStatus("canMove", false, false);
                    // Health is set to 1 before AddDamage(1), so the single point of damage meets
                    // exactly 1 health whatever it was before.
                    player.GetComponent<PlayerHealth>().currentHealth = 1;
                    player.GetComponent<PlayerHealth>().AddDamage(1, this.gameObject);
                }
    
                levelMain.DestroyWithParticle(transform.parent.gameObject, "ParticleExplosion", true);
            }
            else
            {
                levelMain.DestroyWithParticle(transform.parent.gameObject, "ParticleShiny", true);
            }
        }
    }

    public void PlaySound()
    {
        myAudioSource.Play();
    }

    public void StopSound()
    {
        myAudioSource.Stop();
    }

    private void OnBecameVisible()
    {
        // isEnable is never set back to false, so this intro runs only on the first appearance.
        if (!isEnable)
        {
            isEnable = true;
            
            if (workFor == modes.ChampoinShip)
            {
                textCaution = GameObject.Find("CanvasHUD").transform.Find("TextCaution").gameObject;
                textCaution.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                textCaution.SetActive(true);
                textCaution.GetComponent<Text>().text = "ROUND " + ApplicationData.roundTime + " : PLAYER " + ApplicationData.playerTime;
                StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "in"));

                CancelInvoke("HideText");
                Invoke("HideText", 4f);
            }

            Invoke("DelayEnableAnimator", 1f);
        }
    }

    private void DelayEnableAnimator()
    {
        myAnimator.enabled = true;
    }

    private void HideText()
    {
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "out"));
    }

    /// <summary>
    /// Ten steps of 0.1 alpha, 0.1 s apart, give a 1 s fade: 0 to 1 for "in" and 1 to 0 for "out".
    /// </summary>
    private IEnumerator FadeInOutText(Text myText, string inOrOut)
    {
            float changeAlpha;

            if (inOrOut == "in")
            {
                changeAlpha = 0.1f;
                myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 0);
            }
            else
            {
                changeAlpha = -0.1f;
                myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 1);
            }

            for (int i = 0; i < 10; i++)
            {
                myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, myText.color.a + changeAlpha);
                yield return new WaitForSeconds(0.1f);
            }
        

        // Float sums can leave a small leftover, so a faded-out text (alpha below 0.5) has its
        // string cleared and its alpha set to exactly 0. A fade-in ends near 1 and is left alone.
        if (myText.color.a < 0.5f)
        {
            textCaution.GetComponent<Text>().text = string.Empty;
            myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 0);
        }
    }

    public enum modes
    {
        TimeBomb, ChampoinShip
    };
}
