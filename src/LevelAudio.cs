/*
 * Sound player for a level: string names map to clips, effects play as overlapping one-shots on
 * audioEffect, and music loops on audioMain. A timed segment plays one track for a set time,
 * raises the pitch for its last four seconds, then switches to a follow-up track, which
 * ChangeSoundAfterSoundIntime can override once. Start applies the mute settings stored in
 * PlayerPrefs, and the fade methods step audioMain's volume over time.
 */
using UnityEngine;
using System.Collections;

public class LevelAudio : MonoBehaviour {
	public AudioSource audioMain;
	public AudioSource audioEffect;
	public AudioClip audioLevel;
	public AudioClip audioBoss;
	public AudioClip audioStrong;
	public AudioClip audioCatch;
	public AudioClip audioDown;
	public AudioClip audioHeart;
	public AudioClip audioPullUp;
	public AudioClip audioPullDown;
	public AudioClip audioJump;
	public AudioClip audioJumpDouble;
	public AudioClip audioJumpDown;
	public AudioClip audioJumpInWater;
	public AudioClip audioWaterKick;
	public AudioClip audioDamage;
	public AudioClip audioBroke;
	public AudioClip audioMiniDamage;
	public AudioClip audioDead;
	public AudioClip audioItem;
	public AudioClip audioLevelClear;
	public AudioClip audioLoss;
	public AudioClip audioSpawn;
	public AudioClip audioHorror;
	public AudioClip audioWeb;
	public AudioClip audioReflex;
	public AudioClip audioTrap;
	public AudioClip audioIceCream;
	public AudioClip audioCountDown;
	public AudioClip audioSpring;
	public AudioClip audioClick;
	public AudioClip audioHarp;
	public AudioClip audioBubblePop;
	public AudioClip audioWarp;
	/// <summary>
	/// True only while a timed segment coroutine is running; read through GetStatus.
	/// </summary>
	private bool isInPlaySoundIntime = false;
	private IEnumerator soundLoopInTime;
	/// <summary>
	/// One-time override for the track played after the current timed segment; empty means no
	/// override.
	/// </summary>
	private string newSoundAfterSoundIntime = string.Empty;
	
	public AudioClip SelectSound(string whatSound) {
		switch (whatSound) {
		case "audioLevel": return audioLevel;
		case "audioBoss": return audioBoss;
		case "audioStrong": return audioStrong;
		case "audioCatch": return audioCatch;
		case "audioDown": return audioDown;
		case "audioPullUp": return audioPullUp;
		case "audioPullDown": return audioPullDown;
		case "audioHeart": return audioHeart;
		case "audioJump": return audioJump;
		case "audioJumpDouble": return audioJumpDouble;
		case "audioJumpDown": return audioJumpDown;
		case "audioJumpInWater": return audioJumpInWater;
		case "audioWaterKick" : return audioWaterKick;
		case "audioDead": return audioDead;
		case "audioDamage": return audioDamage;
		case "audioBroke": return audioBroke;
		case "audioMiniDamage": return audioMiniDamage;
		case "audioItem": return audioItem;
		case "audioLevelClear": return audioLevelClear;
		case "audioLoss": return audioLoss;
		case "audioSpawn": return audioSpawn;
		case "audioHorror": return audioHorror;
		case "audioWeb": return audioWeb;
		case "audioReflex": return audioReflex;
		case "audioTrap": return audioTrap;
		case "audioIceCream": return audioIceCream;
		case "audioCountDown": return audioCountDown;
		case "audioSpring": return audioSpring;
		case "audioClick": return audioClick;
		case "audioHarp": return audioHarp;
		case "audioBubblePop": return audioBubblePop;
		case "audioWarp": return audioWarp;
		// Unknown names fall back to audioLoss, so a mistyped name still plays a clip.
		default: return audioLoss;
		}
	}
	
	public void PlaySound(string whatSound) {
		audioEffect.PlayOneShot(SelectSound(whatSound));
	}
	
	public void PlaySoundLoop(string whatSound) {
		// Replaces whatever audioMain was playing and restarts it from the beginning.
		audioMain.clip = SelectSound(whatSound);
		audioMain.loop = true;
		audioMain.Play();
	}
	
	public void PlaySoundIntime(string whatSound, string whatSoundWhenFinish, float nTime) {
		// Stopping the previous coroutine keeps only one timed segment alive, so an older one
		// cannot swap the track later.
		if(soundLoopInTime != null) {
			StopCoroutine(soundLoopInTime);
		}
		soundLoopInTime = CoPlaySoundIntime(whatSound,whatSoundWhenFinish,nTime);
		StartCoroutine(soundLoopInTime);
	}
	
	/// <summary>
	/// Only the key "isInPlaySoundIntime" is recognised; any other string returns false.
	/// </summary>
	public bool GetStatus(string status) {
		switch (status) {
		case "isInPlaySoundIntime": return isInPlaySoundIntime;
		default : return false;
		}
	}
	
	public void ChangeSoundAfterSoundIntime(string newSound) {
		newSoundAfterSoundIntime = newSound;
	}
	
	private IEnumerator CoPlaySoundIntime(string whatSound, string whatSoundWhenFinish, float nTime) {
		isInPlaySoundIntime = true;
		MainSoundPitch("normal");
		PlaySoundLoop(whatSound);
		// With nTime 10: six seconds at normal pitch, then four at 1.1, then the follow-up track.
		yield return new WaitForSeconds(nTime - 4);
		MainSoundPitch("up");
		yield return new WaitForSeconds(4);
		MainSoundPitch("normal");
		// The override is cleared after use, so it applies to this one segment only.
		if(newSoundAfterSoundIntime != string.Empty) {
			whatSoundWhenFinish = newSoundAfterSoundIntime;
			newSoundAfterSoundIntime = string.Empty;
		}
		PlaySoundLoop(whatSoundWhenFinish);
		isInPlaySoundIntime = false;
	}

	public void MainSoundPitch(string what) {
		switch (what) {
		case "up": audioMain.pitch = 1.1f; break;
		case "down": audioMain.pitch = 0.5f; break;
		default: audioMain.pitch = 1f; break;
		}
	}
	
	void Start() {
		// PlayerPrefs.GetInt returns 0 for a missing key, so music is muted only when a 2 has been
		// stored.
		if (PlayerPrefs.GetInt ("MuteSoundMain") == 2) {
			// mute main sound
			audioMain.mute = true;
		} else {
			// play main sound
			PlaySoundLoop("audioLevel");
		}
		
		if (PlayerPrefs.GetInt("MuteSoundEffect") == 2) {
			audioEffect.mute = true;
			// because  the EnemyWeb.cs will playback audioWeb 
			Invoke("StopAllAudio",2);
		} 
	} 
	
	/// <summary>
	/// Mutes every AudioSource found at call time except audioMain. It runs once, two seconds after
	/// Start.
	/// </summary>
	void StopAllAudio() {
		AudioSource[] allAudios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource audio in allAudios) {
			if(audio != audioMain) {
				audio.mute = true;
			}
		}
	} 
	 
	public void SoundMainMute(bool mute) {
		audioMain.mute = mute;
	}
	
	public void SoundEffectMute(bool mute) {
		audioEffect.mute = mute;
	}
	
	public void FadeInAudio(float secondsToFade) {
		 StartCoroutine(FadeAudioLoop("fadeIn",secondsToFade));
	}
	
	public void FadeOutAudio(float secondsToFade) {
		StartCoroutine(FadeAudioLoop("fadeOut",secondsToFade));
	}
	
	private IEnumerator FadeAudioLoop(string fade, float secondsToFade) {
		// Volume moves 0.025 per step, so a full fade from 0 to 1 takes about 40 steps. Dividing
		// by 40 makes that last about secondsToFade; for example, 2 s gives a 0.05 s wait per
		// step.
		float loopSpeed = secondsToFade / 40;
		bool finish = false;
		while(!finish) {
			if(fade == "fadeIn") {
				if(audioMain.volume < 1) {
					audioMain.volume += 0.025f;
				} else {
					finish = true;
				}
			} else {
				// Fade-out stops once the volume is 0.025 or less, without forcing it to zero.
				if(audioMain.volume > 0.025f) {
					audioMain.volume -= 0.025f;
				} else {
					finish = true;
				}
			}
			yield return new WaitForSeconds(loopSpeed);
		}
	}
}
