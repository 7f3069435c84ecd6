/*
 * Plays a screen transition using a cover animation plus a black RawImage overlay that fades over
 * roughly 0.8 s. In "down" mode it fades to black and starts the cover animation halfway;
 * otherwise it fades from black with an opaque cover. DoAfterDown reads keywords in doAfterFinish
 * to load a scene, start the level, or schedule WaitForUp. WaitForUp switches to "up", clears the
 * keywords and replays the cover from the start. DoAfterUp stops the animator and destroys the
 * canvas one second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasCover : MonoBehaviour {
    public string upOrDown;
    public string doAfterFinish = string.Empty;
    private GameObject player, levelMain, loading;
    private GameObject cover, fadeOverlay;
    private Animator myAnimator;

    void Start () {
        loading = transform.Find("Loading").gameObject;
        fadeOverlay = transform.Find("FadeOverlay").gameObject;
        cover = transform.Find("ScreenCover").gameObject;
        myAnimator = cover.GetComponent<Animator>();
        player = GameObject.Find("Player");
        levelMain = GameObject.Find("LevelMain");
        if (upOrDown == "down") {
            StartCoroutine(MakeFadeOverlay("out"));
            // A normalized time of 0.5 begins the ScreenCover clip at its midpoint.
            myAnimator.Play("ScreenCover", -1, 0.5f);
        } else {
            StartCoroutine(MakeFadeOverlay("in"));
            cover.GetComponent<RawImage>().color = new Color (1, 1, 1, 1);
        }
    }

    IEnumerator MakeFadeOverlay(string how) {
        float t = 0;
        Color startColor, finalColor;
        if (how == "in") {
            fadeOverlay.GetComponent<RawImage>().color = new Color(0, 0, 0, 1);
            startColor = new Color(0, 0, 0, 1);
            finalColor = new Color(0, 0, 0, 0);
        } else {
            fadeOverlay.GetComponent<RawImage>().color = new Color(0, 0, 0, 0);
            startColor = new Color(0, 0, 0, 0);
            finalColor = new Color(0, 0, 0, 1);
        }
        // The loop takes about twenty 0.05 steps with 0.04 s waits, so a fade lasts about 0.8 s.
        // Color.Lerp clamps t, so the final step lands exactly on finalColor.
        while(t <= 1.0f) {
            t += 0.05f;
			yield return new WaitForSeconds (0.04f);
            // The colour changes after each wait, so the first visible change comes 0.04 s in.
            fadeOverlay.GetComponent<RawImage>().color = Color.Lerp(startColor, finalColor, t);
        }
    }

    IEnumerator WaitForUp(float waitSec) {
        yield return new WaitForSeconds (waitSec);
        upOrDown = "up";
        // Cleared so that a later DoAfterDown call does not repeat the earlier keyword actions.
        doAfterFinish = string.Empty;
        myAnimator.Play("ScreenCover", -1, 0);
        StartCoroutine(MakeFadeOverlay("in"));
    }

    public void DoAfterUp() {
        myAnimator.enabled = false;
        Destroy(gameObject, 1);
    }

    public void DoAfterDown() {
        // The keywords are tested independently, so one string can trigger several actions. The
        // expected form is "LoadScene <name>": for "LoadScene Lobby", splitting on spaces gives
        // strlist[1] = "Lobby".
        if (doAfterFinish.IndexOf("LoadScene") != -1) {
            string[] seperator = { " " };
            string[] strlist = doAfterFinish.Split(seperator, System.StringSplitOptions.RemoveEmptyEntries);
            loading.SetActive(true);
            SceneManager.LoadScene(strlist[1]);
            ApplicationData.isGo = false;
        }

        if (doAfterFinish.IndexOf("WaitForUp") != -1) {
            StartCoroutine(WaitForUp(1));
        }
        // Hands control to the player, restoring movement, physics and damage, before raising the
        // cover half a second later.
        if (doAfterFinish.IndexOf("StartLevel") != -1) {
            levelMain.GetComponent<LevelMain>().MakeWeatherFollowCamera();
            levelMain.GetComponent<LevelCamera>().SwitchToMainCamera();
            player.GetComponent<PlayerControl>().SetStatus("canMove", true);
            player.GetComponent<Rigidbody2D>().isKinematic = false;
            player.GetComponent<PlayerHealth>().SetStatus("canDamage", true);
            StartCoroutine(WaitForUp(0.5f));
        }
    }
}
