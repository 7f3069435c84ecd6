/*
 * Plays a scripted ending scene. Start spawns three player copies and four boss copies around the
 * camera, removes the bosses' scripts so only physics and the Animator drive them, and starts the
 * PlayEnd coroutine. PlayEnd is one long timed sequence: it sets Rigidbody2D velocities and
 * Animator bools to make the characters jump in waves, shows captions through FadeInOutText, and
 * pans the camera up for the credits and back down. It then shows the navigation panel and repeats
 * a final jump routine ten times. Every sound goes through PlaySound, and MakePause and GoHome
 * handle input and UI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class EndSceneMain : MonoBehaviour {

    /// <summary>
    /// Instantiated three times in Start; the second and third copies get smaller colliders and a
    /// different animator layer.
    /// </summary>
    public GameObject prefabPlayer;
    /// <summary>
    /// Each boss prefab is spawned once above the camera and has its MonoBehaviours removed, so its
    /// own scripts never run in this scene.
    /// </summary>
    public GameObject prefabBoss1;
    public GameObject prefabBoss2;
    public GameObject prefabBoss3;
    public GameObject prefabBoss4;

    /// <summary>
    /// Spawned boss instances; the Rigidbody2D and Animator fields below cache their components for
    /// PlayEnd.
    /// </summary>
    GameObject boss1;
    GameObject boss2;
    GameObject boss3;
    GameObject boss4;


    GameObject player1;
    GameObject player2;
    GameObject player3;

    /// <summary>
    /// Spawn points and particle bursts are taken from this camera's position, and PlayEnd moves it
    /// up and back down during the credits.
    /// </summary>
    public Camera mainCamera;

    /// <summary>
    /// A single UI Text reused for every caption: PlayEnd rewrites its text and FadeInOutText
    /// animates its alpha.
    /// </summary>
    public GameObject textCaution;

    /// <summary>
    /// Stays hidden until the end sequence reveals it or the Cancel button toggles it through
    /// MakePause.
    /// </summary>
    public GameObject panelNavButton;
    public GameObject particleShinyBig;

    Rigidbody2D rbP1;
    Rigidbody2D rbP2;
    Rigidbody2D rbP3;

    Rigidbody2D rbBoss1;
    Rigidbody2D rbBoss2;
    Rigidbody2D rbBoss3;
    Rigidbody2D rbBoss4;

    Animator p1Anim;
    Animator p2Anim;
    Animator p3Anim;
    Animator boss1Anim;
    Animator boss2Anim;
    Animator boss3Anim;
    Animator boss4Anim;

    // Audio
    public AudioSource audioMain;
    public AudioSource audioEffect;
    public AudioClip audioBroke;
    public AudioClip audioItem;
    public AudioClip audioHeart;
    public AudioClip audioClick;
    public AudioClip audioJump;
    public AudioClip audioLevel;

    /// <summary>
    /// Set on the first GoHome call so that repeated clicks neither switch scenes again nor start a
    /// second fade.
    /// </summary>
    bool isClicked;
    /// <summary>
    /// Loop flag for FadeSound, reset at the start of each fade.
    /// </summary>
    bool fadeFinish;
    /// <summary>
    /// Set to this GameObject in FadeSound; its AudioSource is the one that gets faded.
    /// </summary>
    GameObject root;

	void Start () {


        ApplicationData.ScreenCover("up", string.Empty);
        

        // Players line up to the left of the camera at x-3, x-4 and x-5 on the camera's y. For
        // example, a camera at (0,0) gives (-3,0), (-4,0) and (-5,0).
        float yPos = mainCamera.transform.position.y;
        float xPos = mainCamera.transform.position.x;
        player1 = Instantiate(prefabPlayer, new Vector2(xPos - 3, yPos), Quaternion.identity);

        player2 = Instantiate(prefabPlayer, new Vector2(xPos - 4, yPos) , Quaternion.identity);
        player3 = Instantiate(prefabPlayer, new Vector2(xPos - 5, yPos), Quaternion.identity);
        // Only the second and third copies get a narrower box, 2 and 1.25 units tall. The first
        // copy keeps the prefab's collider.
        player2.GetComponent<BoxCollider2D>().size = new Vector2(.55f, 2);
        player3.GetComponent<BoxCollider2D>().size = new Vector2(.55f, 1.25f);


        // Bosses start 6 to 9 units above the camera and are spread to the right from x+0.5 to
        // x+5, with the leftmost one highest. They fall into place under the gravity set below.
        boss1 = Instantiate(prefabBoss1, new Vector2(xPos + .5f, yPos + 9), Quaternion.identity);
        boss2 = Instantiate(prefabBoss2, new Vector2(xPos + 2.25f , yPos + 8), Quaternion.identity);
        boss3 = Instantiate(prefabBoss3, new Vector2(xPos + 3.75f, yPos + 7), Quaternion.identity);
        boss4 = Instantiate(prefabBoss4, new Vector2(xPos + 5, yPos + 6), Quaternion.identity);

        // A stored value of 2 mutes the matching source. Any other value, including 0, which
        // GetInt returns for a missing key, leaves it audible.
        if (PlayerPrefs.GetInt("MuteSoundMain") == 2) { audioMain.mute = true; }
        if (PlayerPrefs.GetInt("MuteSoundEffect") == 2) { audioEffect.mute = true; }

        // Removes every script on the bosses so their gameplay logic cannot move them or react.
        // Animator and Rigidbody2D are not MonoBehaviours, so they stay. Destroy takes effect at
        // the end of the frame.
        foreach (MonoBehaviour mScript in boss1.GetComponents<MonoBehaviour>()) { Destroy(mScript); }
        foreach (MonoBehaviour mScript in boss2.GetComponents<MonoBehaviour>()) { Destroy(mScript); }
        foreach (MonoBehaviour mScript in boss3.GetComponents<MonoBehaviour>()) { Destroy(mScript); }
        foreach (MonoBehaviour mScript in boss4.GetComponents<MonoBehaviour>()) { Destroy(mScript); }

        rbP1 = player1.GetComponent<Rigidbody2D>();
        rbP2 = player2.GetComponent<Rigidbody2D>();
        rbP3 = player3.GetComponent<Rigidbody2D>();

        rbBoss1 = boss1.GetComponent<Rigidbody2D>();
        rbBoss2 = boss2.GetComponent<Rigidbody2D>();
        rbBoss3 = boss3.GetComponent<Rigidbody2D>();
        rbBoss4 = boss4.GetComponent<Rigidbody2D>();

        // A gravity scale of 2 pulls the bosses down twice as hard as the global gravity, so each
        // upward velocity set in PlayEnd ends in a quick drop. PlayEnd only ever sets velocities
        // and relies on gravity to bring every jump back down.
        rbBoss1.mass = 5;
        rbBoss2.mass = 5;
        rbBoss3.mass = 5;
        rbBoss4.mass = 5;
        rbBoss1.gravityScale = 2;
        rbBoss2.gravityScale = 2;
        rbBoss3.gravityScale = 2;
        rbBoss4.gravityScale = 2;


        p1Anim = player1.GetComponent<Animator>();
        p2Anim = player2.GetComponent<Animator>();
        p3Anim = player3.GetComponent<Animator>();
        boss1Anim = boss1.GetComponent<Animator>();
        boss2Anim = boss2.GetComponent<Animator>();
        boss3Anim = boss3.GetComponent<Animator>();
        boss4Anim = boss4.GetComponent<Animator>();

        // Sets the base layer's weight to 0 and one other layer's weight to 1, so player2 plays
        // layer 2 and player3 plays layer 4 while player1 keeps the base layer. GetComponent on
        // the Animator returns that same Animator.
        p2Anim.GetComponent<Animator>().SetLayerWeight(0 , 0);
        p2Anim.GetComponent<Animator>().SetLayerWeight(2 , 1);

        p3Anim.GetComponent<Animator>().SetLayerWeight(0, 0);
        p3Anim.GetComponent<Animator>().SetLayerWeight(4, 1);


        // The whole scene is driven by this one coroutine; no other code advances it.
        StartCoroutine(PlayEnd());

    }

    private void Update()
    {
        // Cancel toggles the navigation panel at any point, even before PlayEnd reveals it.
        if (Input.GetButtonDown("Cancel"))
            MakePause();
    }

    /// <summary>
    /// Timed choreography in which each step's start time is the sum of the waits before it. Bools
    /// are set true and cleared a few tenths of a second later so the Animator can move into the
    /// jump or dead state and back.
    /// </summary>
    IEnumerator PlayEnd()
    {
        yield return new WaitForSeconds(1.0f);
        PlaySound("audioBroke");

        // All bosses enter the dead state together after one second. The players then hop at 5
        // units/s one at a time, 0.3 s apart.
        boss1Anim.SetBool("toDead", true);
        boss2Anim.SetBool("toDead", true);
        boss3Anim.SetBool("toDead", true);
        boss4Anim.SetBool("toDead", true);

        rbP1.velocity = new Vector2(0f, 5f);
        yield return new WaitForSeconds(0.3f);
        rbP2.velocity = new Vector2(0f, 5f);
        yield return new WaitForSeconds(0.3f);
        rbP3.velocity = new Vector2(0f, 5f);

        yield return new WaitForSeconds(1.0f);
        PlaySound("audioJump");
        // Bosses jump from left to right, 0.2 s apart. toDead is cleared first so that toJump can
        // take over, and 0.3 s after the last jump every jump bool is reset.
        rbBoss1.velocity = new Vector2(0f, 10f);
        boss1Anim.SetBool("toDead", false);
        boss1Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbBoss2.velocity = new Vector2(0f, 10f);
        boss2Anim.SetBool("toDead", false);
        boss2Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbBoss3.velocity = new Vector2(0f, 10f);
        boss3Anim.SetBool("toDead", false);
        boss3Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbBoss4.velocity = new Vector2(0f, 10f);
        boss4Anim.SetBool("toDead", false);
        boss4Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.3f);
        boss1Anim.SetBool("toJump", false);
        boss2Anim.SetBool("toJump", false);
        boss3Anim.SetBool("toJump", false);
        boss4Anim.SetBool("toJump", false);

        yield return new WaitForSeconds(2.0f);
        // The text is set before the fade starts. The roughly one-second fade-in then runs
        // alongside the bosses jumping in reverse order, right to left.
        textCaution.GetComponent<Text>().text = "We give you a winner.";
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "in"));

        PlaySound("audioJump");
        rbBoss4.velocity = new Vector2(0f, 10f);
        boss4Anim.SetBool("toDead", false);
        boss4Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbBoss3.velocity = new Vector2(0f, 10f);
        boss3Anim.SetBool("toDead", false);
        boss3Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbBoss2.velocity = new Vector2(0f, 10f);
        boss2Anim.SetBool("toDead", false);
        boss2Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbBoss1.velocity = new Vector2(0f, 10f);
        boss1Anim.SetBool("toDead", false);
        boss1Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.3f);
        boss1Anim.SetBool("toJump", false);
        boss2Anim.SetBool("toJump", false);
        boss3Anim.SetBool("toJump", false);
        boss4Anim.SetBool("toJump", false);

        yield return new WaitForSeconds(2.0f);
        // The fade-out runs alongside the player jumps, and FadeInOutText clears the caption when
        // it finishes.
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "out"));

        PlaySound("audioJump");
        rbP1.velocity = new Vector2(0f, 10f);
        p1Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbP2.velocity = new Vector2(0f, 10f);
        p2Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbP3.velocity = new Vector2(0f, 10f);
        p3Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.3f);
        p1Anim.SetBool("toJump", false);
        p2Anim.SetBool("toJump", false);
        yield return new WaitForSeconds(.2f);
        // player3's jump flag stays set 0.2 s longer than the other two.
        p3Anim.SetBool("toJump", false);

        yield return new WaitForSeconds(2.0f);
        textCaution.GetComponent<Text>().text = "We expect the opportunity\nto come play with you again.";
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "in"));


        PlaySound("audioJump");
        rbBoss4.velocity = new Vector2(0f, 10f);
        boss4Anim.SetBool("toDead", false);
        boss4Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbBoss3.velocity = new Vector2(0f, 10f);
        boss3Anim.SetBool("toDead", false);
        boss3Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbBoss2.velocity = new Vector2(0f, 10f);
        boss2Anim.SetBool("toDead", false);
        boss2Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbBoss1.velocity = new Vector2(0f, 10f);
        boss1Anim.SetBool("toDead", false);
        boss1Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.3f);
        boss1Anim.SetBool("toJump", false);
        boss2Anim.SetBool("toJump", false);
        boss3Anim.SetBool("toJump", false);
        boss4Anim.SetBool("toJump", false);

        yield return new WaitForSeconds(1.5f);
        PlaySound("audioJump");
        rbP1.velocity = new Vector2(0f, 10f);
        p1Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbP2.velocity = new Vector2(0f, 10f);
        p2Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbP3.velocity = new Vector2(0f, 10f);
        p3Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.3f);
        p1Anim.SetBool("toJump", false);
        p2Anim.SetBool("toJump", false);
        yield return new WaitForSeconds(.2f);
        p3Anim.SetBool("toJump", false);

        yield return new WaitForSeconds(.5f);
        PlaySound("audioJump");
        rbP1.velocity = new Vector2(0f, 10f);
        p1Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbP2.velocity = new Vector2(0f, 10f);
        p2Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.2f);
        rbP3.velocity = new Vector2(0f, 10f);
        p3Anim.SetBool("toJump", true);
        yield return new WaitForSeconds(.3f);
        p1Anim.SetBool("toJump", false);
        p2Anim.SetBool("toJump", false);
        yield return new WaitForSeconds(.2f);
        p3Anim.SetBool("toJump", false);

        yield return new WaitForSeconds(1f);
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "out"));


        yield return new WaitForSeconds(2.0f);

        // Centres the caption on its parent before the credits.
        textCaution.GetComponent<RectTransform>().localPosition = Vector2.zero;
        PlaySound("audioHeart");
        // Pans the camera up by 100 × 0.2 = 20 units in small steps. Each wait lasts at least one
        // frame, so how long the pan takes depends on the frame rate.
        for(int dummy = 0; dummy < 100; dummy++)
        {
            mainCamera.transform.position = new Vector3( mainCamera.transform.position.x , mainCamera.transform.position.y + 0.2f, mainCamera.transform.position.z);
            yield return new WaitForSeconds(.01f);
        }

        yield return new WaitForSeconds(1.0f);
        PlaySound("audioHeart");
        // Each credit card follows the same pattern: a particle burst at the camera, a caption
        // fade-in, a 5 s hold that includes the 1 s fade, a fade-out and a 2 s gap before the next
        // card.
        Instantiate(particleShinyBig, mainCamera.gameObject.transform.position, Quaternion.identity);
        textCaution.GetComponent<Text>().text = "CLOWN LAND";
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "in"));
        yield return new WaitForSeconds(5f);
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "out"));

        yield return new WaitForSeconds(2.0f);
        PlaySound("audioHeart");
        Instantiate(particleShinyBig, mainCamera.gameObject.transform.position, Quaternion.identity);
        textCaution.GetComponent<Text>().text = "BY FENBELOR STUDIO";
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "in"));
        yield return new WaitForSeconds(5f);
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "out"));

        yield return new WaitForSeconds(2.0f);
        PlaySound("audioHeart");
        Instantiate(particleShinyBig, mainCamera.gameObject.transform.position, Quaternion.identity);
        textCaution.GetComponent<Text>().text = "CONCEPT , CODE , DESIGN\nIXVOVEL EVDATO";
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "in"));
        yield return new WaitForSeconds(5f);
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "out"));

        yield return new WaitForSeconds(2.0f);
        PlaySound("audioHeart");
        Instantiate(particleShinyBig, mainCamera.gameObject.transform.position, Quaternion.identity);
        textCaution.GetComponent<Text>().text = "ART & ANIMATION\nIXVOVEL EVDATO";
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "in"));
        yield return new WaitForSeconds(5f);
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "out"));

        yield return new WaitForSeconds(2.0f);
        PlaySound("audioHeart");
        Instantiate(particleShinyBig, mainCamera.gameObject.transform.position, Quaternion.identity);
        textCaution.GetComponent<Text>().text = "MUSIC\nIXVOVEL EVDATO";
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "in"));
        yield return new WaitForSeconds(5f);
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "out"));

        yield return new WaitForSeconds(2.0f);
        // Moves the camera back down by the same 20 units, returning it to about its starting
        // height before the last caption.
        for (int dummy = 0; dummy < 100; dummy++)
        {
            mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y - 0.2f, mainCamera.transform.position.z);
            yield return new WaitForSeconds(.01f);
        }

        PlaySound("audioHeart");
        Instantiate(particleShinyBig, mainCamera.gameObject.transform.position, Quaternion.identity);
        // Enlarges the font for the final caption; the size is not reset afterwards.
        textCaution.GetComponent<Text>().fontSize = 72;
        textCaution.GetComponent<Text>().text = "THE END";
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "in"));
        yield return new WaitForSeconds(6f);
        StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "out")); 
        yield return new WaitForSeconds(2.0f);
        // The navigation panel appears only after the final fade-out has finished.
        panelNavButton.SetActive(true);

        // Final loop: the bosses jump right to left, then the players jump, then there is a 3 s
        // pause. Each pass takes 0.9 + 0.2 + 0.9 + 3 = 5 s, so ten passes last about 50 s, after
        // which the coroutine ends and nothing moves again.
        for(int dummy = 0; dummy < 10; dummy++)
        {
            PlaySound("audioJump");
            rbBoss4.velocity = new Vector2(0f, 7f);
            boss4Anim.SetBool("toDead", false);
            boss4Anim.SetBool("toJump", true);
            yield return new WaitForSeconds(.2f);
            rbBoss3.velocity = new Vector2(0f, 7f);
            boss3Anim.SetBool("toDead", false);
            boss3Anim.SetBool("toJump", true);
            yield return new WaitForSeconds(.2f);
            rbBoss2.velocity = new Vector2(0f, 7f);
            boss2Anim.SetBool("toDead", false);
            boss2Anim.SetBool("toJump", true);
            yield return new WaitForSeconds(.2f);
            rbBoss1.velocity = new Vector2(0f, 7f);
            boss1Anim.SetBool("toDead", false);
            boss1Anim.SetBool("toJump", true);
            yield return new WaitForSeconds(.3f);
            boss1Anim.SetBool("toJump", false);
            boss2Anim.SetBool("toJump", false);
            boss3Anim.SetBool("toJump", false);
            boss4Anim.SetBool("toJump", false);

            yield return new WaitForSeconds(.2f);
            PlaySound("audioJump");
            rbP1.velocity = new Vector2(0f, 7f);
            p1Anim.SetBool("toJump", true);
            yield return new WaitForSeconds(.2f);
            rbP2.velocity = new Vector2(0f, 7f);
            p2Anim.SetBool("toJump", true);
            yield return new WaitForSeconds(.2f);
            // player3 jumps at 10 units/s here, while the others use 7.
            rbP3.velocity = new Vector2(0f, 10f);
            p3Anim.SetBool("toJump", true);
            yield return new WaitForSeconds(.3f);
            p1Anim.SetBool("toJump", false);
            p2Anim.SetBool("toJump", false);
            yield return new WaitForSeconds(.2f);
            p3Anim.SetBool("toJump", false);
            yield return new WaitForSeconds(3);
        }


    }

    /// <summary>
    /// Fades a Text's alpha in ten steps of 0.1, spaced 0.1 s apart, for about one second in total.
    /// With "in", alpha is first forced to 0 and climbs to about 1; any other string forces alpha
    /// to 1 and it falls to about 0.
    /// </summary>
    IEnumerator FadeInOutText(Text myText, string inOrOut)
    {
        float inc = 0;

        if(inOrOut == "in") { inc = .1f; myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 0.0f); }
        else { inc = -.1f; myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 1.0f); }

        for (int i=0;i<10;i++)
        {
            myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, myText.color.a + inc);
            yield return new WaitForSeconds(0.1f);   
        }

        // Only a fade that ends below half opacity counts as a finished fade-out. The caption of
        // textCaution is emptied and alpha is set to exactly 0 to remove any float drift from the
        // ten steps.
        if (myText.color.a < .5f)
        {
            textCaution.GetComponent<Text>().text = string.Empty;
            myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 0.0f);
        }
    }

    /// <summary>
    /// Toggles the panel's active state and plays a click on every call.
    /// </summary>
    public void MakePause()
    {
        PlaySound("audioClick");

        if (!panelNavButton.activeSelf)
        {
            panelNavButton.SetActive(true);
        }

        else
        {
            panelNavButton.SetActive(false);
        }
    }



    /// <summary>
    /// Only the first call does anything: it plays a click, asks ApplicationData to switch to the
    /// Home scene and starts fading this object's audio out.
    /// </summary>
    public void GoHome()
    {
        if (isClicked == false)
        {
            isClicked = true;
            PlaySound("audioClick");
            ApplicationData.GoToScene("Home");
            StartCoroutine(FadeSound("FadeOut"));
        }
    }

    /// <summary>
    /// Changes this object's AudioSource volume by 0.1 / 1.5 ≈ 0.067 every 0.1 s, so going from 1
    /// to 0 takes about 15 steps, or roughly 1.5 s. FadeIn starts playback first and finishes once
    /// the volume reaches 1. FadeOut finishes once the volume is at or below 0.01 and then stops
    /// playback.
    /// </summary>
    IEnumerator FadeSound(string inOrOut)
    {
        float waitForSec = .1f;
        float lengthFadeSec = 1.50f;

        root = this.gameObject;
        
        fadeFinish = false;
        if (inOrOut == "FadeIn") { root.GetComponent<AudioSource>().Play(); }
        while (fadeFinish == false)
        {
            if (inOrOut == "FadeIn")
            {
                if (root.GetComponent<AudioSource>().volume < 1.0f) { root.GetComponent<AudioSource>().volume += waitForSec / lengthFadeSec; }
                else { fadeFinish = true; }
            }
            else
            {
                if (root.GetComponent<AudioSource>().volume > 0.01f) { root.GetComponent<AudioSource>().volume -= waitForSec / lengthFadeSec; }
                else { fadeFinish = true; }
            }
            yield return new WaitForSeconds(waitForSec);
        }
        if (inOrOut == "FadeOut") { root.GetComponent<AudioSource>().Stop(); }
    }

    /// <summary>
    /// Maps a key string to its clip. Any unrecognised key falls back to the jump clip.
    /// </summary>
    public AudioClip SelectSound(string whatSound)
    {
        switch (whatSound)
        {
            case "audioBroke":
                return audioBroke;
            case "audioItem":
                return audioItem;
            case "audioClick":
                return audioClick;
            case "audioJump":
                return audioJump;
            case "audioLevel":
                return audioLevel;
            case "audioHeart":
                return audioHeart;
            default:
                return audioJump;
        }
    }

    /// <summary>
    /// All effects play through audioEffect with PlayOneShot, so overlapping sounds do not cut each
    /// other off and the effect mute set in Start applies to them.
    /// </summary>
    public void PlaySound(string whatSound)
    {
        audioEffect.PlayOneShot(SelectSound(whatSound));
    }

	

}
