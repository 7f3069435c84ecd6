/*
 * Walks the boss left under scripted control, with its AI off, until it touches a stop point. It
 * then runs a one-shot sequence: start the boss's action, poll the cut-scene controller until it
 * reports "EndCutScene", stop the action, switch the animator to walking, walk right and jump.
 * FixedUpdate passes moveH to the boss on every physics step, so the sequence steers the boss only
 * by changing that value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossCutScene : MonoBehaviour
{
   private EnemyBossAI bossControl;
   private float moveH;
   private bool LockCoroutine;
    public int numberActionPerActionTime;
    private GameObject cutSceneMain;

	// Use this for initialization
	void Start ()
    {
        bossControl = GetComponent<EnemyBossAI>();
        bossControl.SetAIEnable(false);
        moveH = -1;
        cutSceneMain = GameObject.Find("CutSceneMain");
	}
	
    void FixedUpdate()
    {
        bossControl.MakeMoveHCutScene(moveH);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "BossStopPoint")
        {
            moveH = 0;
            StartCoroutine(Action());
        }
    }

    IEnumerator Action()
    {
        bossControl.numberActionPerActionTime = numberActionPerActionTime;
        // The lock makes a second stop-point entry during a running sequence do nothing beyond
        // copying the action count again.
        if (!LockCoroutine)
        {
            LockCoroutine=true;
            yield return new WaitForSeconds(0.5F);
            bossControl.MakeActionStart();
            while(cutSceneMain.GetComponent<CutSceneMain>().GetCutSceneStatus() != "EndCutScene")
            {
                yield return new WaitForSeconds(0.2F);
            }
            bossControl.MakeActionStop();
            yield return new WaitForSeconds(0.2F);
            bossControl.SetAnimatorBool("toAction",false);
            bossControl.SetAnimatorBool("toWalk",true);
            moveH = 1;
            yield return new WaitForSeconds(0.4F);
            bossControl.MakeJump();
            LockCoroutine = false;
        }
    }

}
