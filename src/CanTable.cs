/*
 * Counts points reported by its child cans. When the total equals six, it awards itemPoint through
 * LevelMain, plays a sound and, one second later, destroys itself and the last reported ball with
 * particles. On request it also sets every child's Rigidbody2D mass to 10 for one second and then
 * back to 100. This is what lets Can's collision handler push neighbouring cans.
 */
using System.Collections;
using UnityEngine;

public class CanTable : MonoBehaviour {
    public int itemPoint = 1;
    private int tablePoint;
    /// <summary>
    /// The Update check is an exact match, so a total that jumps past six never awards.
    /// </summary>
    private int tablePointTarget = 6;
    private bool isAddPoint;
    private Rigidbody2D myRb;
    private LevelMain levelMainScript;
    private LevelAudio levelMainAudio;
    private GameObject currentBall;

    void Start() {
        levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
        levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
    }

    public void AddTablePoint(int point, GameObject other) {
        tablePoint += point;
        if (other != null) {
            // A null ball keeps the previously reported one.
            currentBall = other;
        }
    }

    public void ChangeCanMass() {
        if (LockCoroutineCanReflex == false) {
            StartCoroutine(MakeCanReflex());
        }
    }

    private bool LockCoroutineCanReflex;
    IEnumerator MakeCanReflex() {
        if (LockCoroutineCanReflex == false) {
            LockCoroutineCanReflex = true;
            foreach (Transform child in transform) {
                // Every child must carry a Rigidbody2D for this loop.
                child.gameObject.GetComponent<Rigidbody2D>().mass = 10;
            }
            yield return new WaitForSeconds(1);
            foreach (Transform child in transform) {
                child.gameObject.GetComponent<Rigidbody2D>().mass = 100;
            }
            LockCoroutineCanReflex = false;
        }
    }

    void Update() {
        if (tablePoint == tablePointTarget && itemPoint > 0 && isAddPoint == false) {
            // Never reset, so the award and the delayed destroy happen once.
            isAddPoint = true;
            levelMainScript.MakeItemPoint(itemPoint);
            levelMainAudio.PlaySound("audioItem");
            Invoke("DelayDestroy", 1.0f);
        }
    }

    private void DelayDestroy() {
        levelMainScript.DestroyWithParticle(gameObject, "ParticleCard", true);
        levelMainScript.DestroyWithParticle(currentBall, "ParticleShiny", true);
    }
}
