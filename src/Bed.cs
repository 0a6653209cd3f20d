/*
 * Lets the player go to bed once AllowBed has armed it. While a "Boy" collider is inside the
 * trigger, Update runs CheckBed each frame. Pressing the action key with the notebook closed then
 * starts TriggerBed. That coroutine sets the end game state, walks the player to the bed and fades
 * the night music. It then hands off to the day's end, or on day zero to the tutorial sequence.
 */
using System.Collections;
using UnityEngine;

public class Bed : MonoBehaviour
{
	#region Delegates (Public)
	private delegate void State ();
	#endregion

	#region Variables (Static)
	public static Bed singleton;
	#endregion

	#region Variables (Private)
	/// <summary>
	/// Null means the boy is out of range, so Update does nothing.
	/// </summary>
	private State state;
	private GameObject icons;
	private bool toAllowBed;
	#endregion

	#region Methods (Unity)
	private void Awake ()
	{
		// Singleton.
		singleton = this;
		
		// Initialise the references.
		icons = transform.Find ("Icons").gameObject;

		// Initialise the variables.
		toAllowBed = false;
		state = null;
	}
	
	private void Update ()
	{
		// Update our state.
		if (state != null) {
			state ();
		}
	}
	
	private void OnTriggerEnter2D (Collider2D col)
	{
		if (col.CompareTag ("Boy")) {
			state = CheckBed;
		}
	}

	private void OnTriggerExit2D (Collider2D col)
	{
		if (col.CompareTag ("Boy")) {
			state = null;
		}
	}
	#endregion

	#region Methods (Public)
	public void AllowBed ()
	{
		toAllowBed = true;
		icons.SetActive (true);
	}
	#endregion

	#region Methods (Private)
	private void CheckBed ()
	{
		if (Input.GetKeyDown (Config.KEY_ACTION) && toAllowBed && !Notebook.singleton.isNotebookOpen) {
			StartCoroutine (TriggerBed ());
		}
	}

	/// <summary>
	/// Clears toAllowBed at once so that key presses during the walk cannot start a second copy;
	/// AllowBed must run again to re-arm the bed.
	/// </summary>
	private IEnumerator TriggerBed ()
	{
		// Bed functions are different depending on the day.
		toAllowBed = false;
		GameManager.singleton.gameState = GameState.End;
		icons.SetActive (false);
		
		// Flip the model.
		PlayerController.singleton.thisRigidbody2D.velocity = Vector2.zero;
		PlayerController.singleton.flipTransform.Flip (true);
		PlayerController.singleton.animator.Play ("Walk");
		
		// Move the player into position.
		bool hasReached = false;
		while (!hasReached) {
			// Moves PLAYER_MOVE_SPEED per physics step, e.g. 480 × 0.02 = 9.6 units at a 0.02 s
			// fixed step; MoveTowards lands exactly on BED_POSITION once within one step, so the
			// equality check ends the loop.
			PlayerController.singleton.thisTransform.position = Vector2.MoveTowards (PlayerController.singleton.thisTransform.position, Config.BED_POSITION, Config.PLAYER_MOVE_SPEED * Time.fixedDeltaTime);
			if (PlayerController.singleton.thisTransform.position == Config.BED_POSITION) {
				hasReached = true;
			}
			yield return new WaitForFixedUpdate ();
		}
		
		// Unflip the model.
		PlayerController.singleton.flipTransform.Flip (false);
		PlayerController.singleton.animator.Play ("Idle");
		
		// Fade out the night music.
		StartCoroutine (MusicManager.singleton.FadeOutNightMusic ());
		
		// Stop here for the first day.
		if (GameManager.singleton.dayID != 0) {
			StartCoroutine (GameManager.singleton.EndDay ());
		} else {
			StartCoroutine (TutorialManager.singleton.ResistanceSequence ());
		}
	}
	#endregion
}
