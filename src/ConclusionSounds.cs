/*
 * Forwards a call to the shared conclusion audio object's suitcase sound.
 */
using UnityEngine;

public class ConclusionSounds : MonoBehaviour {

	private void PlayLuggage() {
		// Needs ConclusionAudio.singleton set first, or this throws.
		ConclusionAudio.singleton.PlaySuitcase ();
	}
}
