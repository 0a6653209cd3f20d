/*
 * Plays every music track through one AudioSource. Each fade-and-switch coroutine ramps the volume
 * from 1 to 0 over Config.FADE_TIME, then swaps the clip, plays it and restores full volume. The
 * new track therefore starts at full volume rather than fading in. FadeOutResistanceMusic ramps
 * over Config.SLOW_FADE_TIME and leaves the volume at 0. TriggerMuffle switches the low-pass
 * filter on or off.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour
{
	public static MusicManager singleton;
	private AudioSource audioSource;
	public AudioClip nightMusic;
	public AudioClip resistanceMusic;
	public AudioClip accusationMusic;
	private AudioLowPassFilter audioLPF;
	
	void Awake()
	{
		singleton = this;
		audioSource = GetComponent<AudioSource>();
		audioLPF = GetComponent<AudioLowPassFilter>();
	}

	public void TriggerMuffle(bool toMuffle)
	{
		audioLPF.enabled = toMuffle;
	}

	public void StartDayMusic()
	{
		// Plays whichever clip is currently assigned on the source, which after a fade is the clip
		// that fade set.
		audioSource.Play();
	}

	public IEnumerator FadeOutDayMusic()
	{
		float r = 0f;
		while(r<1f)
		{
			// At r = 0.25 the volume is 0.75. The loop's last step is above zero, so the volume is
			// set directly afterwards.
			audioSource.volume = 1f-r;
			yield return null;
			r+=Time.deltaTime/Config.FADE_TIME;
		}
		audioSource.clip = nightMusic;
		audioSource.Play();
		audioSource.volume = 1f;
	}

	public IEnumerator FadeOutNightMusic()
	{
		float r = 0f;
		while(r<1f)
		{
			audioSource.volume = 1f-r;
			yield return null;
			r+=Time.deltaTime/Config.FADE_TIME;
		}
		audioSource.clip = resistanceMusic;
		audioSource.Play();
		audioSource.volume = 1f;
	}

	public IEnumerator FadeToAccusation()
	{
		float r = 0f;
		while(r<1f)
		{
			audioSource.volume = 1f-r;
			yield return null;
			r+=Time.deltaTime/Config.FADE_TIME;
		}
		audioSource.clip = accusationMusic;
		audioSource.Play();
		audioSource.volume = 1f;
	}

	public IEnumerator FadeOutResistanceMusic()
	{
		float r = 0f;
		while(r<1f)
		{
			audioSource.volume = 1f-r;
			yield return null;
			r+=Time.deltaTime/Config.SLOW_FADE_TIME;
		}
	
		// The volume stays at 0 until another fade's first frame sets it back to 1.
		audioSource.volume = 0f;
	}
}
