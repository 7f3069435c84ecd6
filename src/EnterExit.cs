/*
 * Acts as a trigger at a room's entrance or exit that switches sound between the level's main
 * music and the root object's AudioSource when the player passes, and adjusts the player's
 * delayMove for ice rooms. On entering, the main volume drops to a tenth and the root sound fades
 * in; on exiting, the main volume is multiplied by ten and the root sound fades out. Start finds
 * LevelMain, the root and Player, which the trigger handler needs.
 */
using UnityEngine;
using System.Collections;

public class EnterExit : MonoBehaviour {
    public enum choices {Enter, Exit};
	public enum RoomType {Normal, Ice};
    public choices enterOrExit;
	public RoomType roomType;
	
	float delayMove;

    GameObject root;
    GameObject player;
    GameObject levelMain;

	bool fadeFinish;   
    int secondsToFadeSound = 2;
	
	// Use this for initialization
	void Start ()
	{
            levelMain = GameObject.Find("LevelMain");
            root = transform.parent.root.gameObject; //the root of the game is the holder of the audio
        
        if (player == null)
        {
           player = GameObject.Find("Player");
        }
		
		if (roomType == RoomType.Ice)
		{
			// Only ice rooms set delayMove; for normal rooms it stays 0, so the player is left
			// unchanged.
			delayMove = 30;	
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) 
	{
		if (other.tag == "Player") 
		{
			if (enterOrExit == choices.Enter)
			{
				// Because of the 0.1 threshold, a repeat entry does not lower the volume again: 1
				// becomes 0.1, which no longer passes the check.
				if (levelMain.GetComponent<LevelAudio>().audioMain.volume > 0.1f)
				{
					levelMain.GetComponent<LevelAudio>().audioMain.volume *= 0.1f;
					StartCoroutine(FadeSound("FadeIn"));	
				}

				// Adds 30 only while the player's value is below 30, so passing the entrance twice
				// in a row does not stack it.
				if (delayMove != 0 && player.GetComponent<PlayerControl>().delayMove < delayMove)
					player.GetComponent<PlayerControl>().delayMove += delayMove;
			}
            else if (enterOrExit == choices.Exit)
            {
                if (levelMain.GetComponent<LevelAudio>().audioMain.volume <= 0.1f)
                {
                    levelMain.GetComponent<LevelAudio>().audioMain.volume *= 10f;
                    StartCoroutine(FadeSound("FadeOut"));    
                }
				
				// Subtracts only when at least 30 is present, so this step never takes the value
				// below zero.
				if (delayMove != 0 && player.GetComponent<PlayerControl>().delayMove >= delayMove)
					player.GetComponent<PlayerControl>().delayMove -= delayMove;
         	}
		}
	}
    IEnumerator FadeSound(string inOrOut)
    {
        float waitForSec = 0.2f;
        // fadeFinish is shared with any earlier fade still running on this component; setting it
        // here lets that loop end at its next check.
        fadeFinish = true;
        // A fade-in restarts the root clip from silence after the 0.2 second wait.
        if (inOrOut == "FadeIn") root.GetComponent<AudioSource>().Stop();
        root.GetComponent<AudioSource>().volume = (inOrOut == "FadeIn") ? 0 : 1;
		
		yield return new WaitForSeconds(waitForSec);
		
        fadeFinish = false;
        if (inOrOut == "FadeIn")
        {
            root.GetComponent<AudioSource>().Play();
        }
        while (!fadeFinish)
        {
            if (inOrOut == "FadeIn")
            {
                if (root.GetComponent<AudioSource>().volume < 1)
                {
                    // Each step changes the volume by 0.2/2 = 0.1 every 0.2 seconds, so a full
                    // fade takes about 2 seconds.
                    root.GetComponent<AudioSource>().volume += waitForSec / secondsToFadeSound;
                }
                else
                {
                    fadeFinish = true;
                }
            }
            else
            {
                // A fade-out ends once the volume reaches about 0.01, and then the clip is
                // stopped.
                if (root.GetComponent<AudioSource>().volume > 0.01)
                {
                    root.GetComponent<AudioSource>().volume -= waitForSec / secondsToFadeSound;
                }
                else
                {
                    fadeFinish = true;
                }
            }
            yield return new WaitForSeconds(waitForSec);
        }
        if (inOrOut == "FadeOut")
        {
            root.GetComponent<AudioSource>().Stop(); 
        }
    }
}
