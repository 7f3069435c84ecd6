/*
 * Ramps this object's AudioSource volume up from 0 to 1, or down from 1 to 0.1, and then removes
 * this component.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class FadeSound : MonoBehaviour 
{
	public enum EnumFadeType {FadeIn, FadeOut};
	public EnumFadeType FadeType;
	
	public int secondsToFade = 5;
		
	void Start ()
	{
		if (FadeType == EnumFadeType.FadeIn)
		{
			GetComponent<AudioSource>().volume = 0;		
		}
		else
		{
			GetComponent<AudioSource>().volume = 1;
		}
	}
	
	void FixedUpdate ()
	{
		if (FadeType == EnumFadeType.FadeIn)
		{
			FadeIn();
		}
		else
		{
			FadeOut();
		}
	}
	
	void FadeIn()
	{
		if (GetComponent<AudioSource>().volume < 1)
		{
			// The step is deltaTime/(secondsToFade+1), so the default of 5 takes about 6 seconds.
			GetComponent<AudioSource>().volume += Time.deltaTime / (secondsToFade + 1);
		}
		else
		{
			Destroy(this);	
		}
	}
	void FadeOut()
	{
		if (GetComponent<AudioSource>().volume > 0.1)
		{
			GetComponent<AudioSource>().volume -= Time.deltaTime / (secondsToFade + 1);
		}
		else
		{
			Destroy(this);	
		}
	}	
}
