/*
 * Plays the conclusion scene's sounds through the one AudioSource fetched in Awake: the current
 * clip, one-shot effects, a pitch drop and volume fades. ChangeWinMusic waits for the quick fade
 * before swapping in the win clip at full volume.
 */
using UnityEngine;
using System.Collections;

public class ConclusionAudio : MonoBehaviour {

	public static ConclusionAudio singleton;

	private AudioSource audioSource;

	public AudioClip winMusic;

	public AudioClip suitcase;

	public AudioClip banner;

	private void Awake() {
		singleton = this;
		audioSource = GetComponent<AudioSource> ();
	}

	public void PlayMusic() {
		audioSource.Play ();
	}

	public void PlaySuitcase() {
		audioSource.PlayOneShot (suitcase, 3f);
	}

	public IEnumerator ChangeWinMusic() {
		yield return StartCoroutine (FadeOutMusicQuick ());
		audioSource.clip = winMusic;
		audioSource.volume = 1f;
		audioSource.Play ();
	}

	public void LowerPitch() {
		audioSource.pitch = 0.7f;
	}

	public void PlayBanner() {
		audioSource.PlayOneShot (banner);
	}

	public IEnumerator FadeOutMusicQuick() {
		float t = 0f;
		while (t < 1f) {
			audioSource.volume = 1f - t;
			yield return null;
			// Dividing by 1.2 makes the fade last about 1.2 seconds.
			t += Time.deltaTime / 1.2f;
		}
		// The loop exits with volume slightly above zero, so it is forced to silence here.
		audioSource.volume = 0f;
	}

	public IEnumerator FadeOutMusic() {
		float t = 0f;
		while (t < 1f) {
			audioSource.volume = 1f - t;
			yield return null;
			t += Time.deltaTime / Config.SLOW_FADE_TIME;
		}
		audioSource.volume = 0f;
	}
}
