/*
 * Passes the cover slap sound on to the shared audio manager.
 */
using UnityEngine;

public class BoySounds : MonoBehaviour
{
	#region Methods (Private)
	private void PlayCoverSlap ()
	{
		AudioManager.singleton.PlayCoverSlap ();
	}
	#endregion
}
