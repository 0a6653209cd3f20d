/*
 * Drives the Resistance character, who rises into view, talks through its speech bubble and sinks
 * away again. Each public coroutine is run with StartCoroutine and awaits its steps in turn:
 * PopUp, the lines chosen by the day number, a reply in the player's own bubble, then PopDown. The
 * last instance to wake is published as singleton. Awake looks up the animator and the bubble
 * under a child named Person.
 */
using System.Collections;
using UnityEngine;

public class Resistance : MonoBehaviour
{
	#region Variables (Static)
	public static Resistance singleton;
	#endregion

	#region Variables (Hidden)
	[HideInInspector] public Animator animator;
	[HideInInspector] public SpeechManager speechManager;
	#endregion

	#region Variables (Private)
	private Transform thisTransform;
	#endregion

	#region Methods (Unity)
	private void Awake ()
	{
		// Singleton.
		singleton = this;

		// Initialise the references.
		thisTransform = transform;
		// Both lookups need a child named Person with its own SpeechBubble child. If either is
		// absent, Transform.Find returns null and Awake throws.
		animator = thisTransform.Find ("Person").GetComponent<Animator> ();
		speechManager = thisTransform.Find ("Person").Find ("SpeechBubble").GetComponent<SpeechManager> ();
	}
	#endregion

	#region Methods (Public)
	public IEnumerator PopUp ()
	{
		yield return StartCoroutine (Pop (Config.POP_UP_DISTANCE));
	}

	public IEnumerator PopDown ()
	{
		// Muting first clears any line still showing, so the bubble never sinks with text on it.
		speechManager.MuteSpeech ();
		animator.Play ("Idle");
		yield return StartCoroutine (Pop (-Config.POP_UP_DISTANCE));
	}

	public IEnumerator Burst ()
	{
		// The first time, burst in through the floor.
		animator.Play ("Burst");
		// The Burst animation plays during the ordinary rise; no extra movement is added.
		yield return StartCoroutine (PopUp ());
	}

	public IEnumerator AnnounceDay ()
	{
		yield return StartCoroutine (PopUp ());
		animator.Play ("Talk");
		// Only days 1 to 3 have lines. Any other day goes straight to the player's reply.
		switch (GameManager.singleton.dayID) {
		case 1:
			yield return StartCoroutine (speechManager.SayWait ("Psst! Lobby boy! It's the first day!"));
			yield return StartCoroutine (speechManager.SayWait ("Watch the guests, listen in, and fill in your notebook."));
			break;
		case 2:
			yield return StartCoroutine (speechManager.SayWait ("Psst! Day two! Has the agent slipped up yet?"));
			yield return StartCoroutine (speechManager.SayWait ("Cowardly, wealthy, romantic, clumsy, vices. Don't forget!"));
			break;
		case 3:
			yield return StartCoroutine (speechManager.SayWait ("Psst! It's the last day, kid!"));
			yield return StartCoroutine (speechManager.SayWait ("Tonight you tell us who the agent is!"));
			break;
		}
		// The player's "!" is itself a SayWait, so the character stays up until the action key is
		// pressed once more. On day 3 that makes three presses in all.
		yield return StartCoroutine (PlayerController.singleton.speechManager.SayWait ("!"));
		yield return StartCoroutine (PopDown ());
	}

	public IEnumerator AnnounceEndDay ()
	{
		yield return StartCoroutine (PopUp ());
		animator.Play ("Talk");
		yield return StartCoroutine (speechManager.SayWait ("Good work today, kid."));
		// Day 1 gets the two-more-days line. Every other day, day 2 included, gets the last-chance
		// line.
		if (GameManager.singleton.dayID == 1) {
			yield return StartCoroutine (speechManager.SayWait ("Two more days. Keep those ears open!"));
		} else {
			yield return StartCoroutine (speechManager.SayWait ("Tomorrow's your last chance. Don't let us down!"));
		}
		// The player answers with Config.NIGHT_TEXT, again waiting for the action key, before the
		// character sinks.
		yield return StartCoroutine (PlayerController.singleton.speechManager.SayWait (Config.NIGHT_TEXT));
		yield return StartCoroutine (PopDown ());
	}
	#endregion

	#region Methods (Private)
	/// <summary>
	/// Moves from the position read at call time by distance along world up, over
	/// Config.POP_UP_DURATION seconds of scaled time, so the move halts while Time.timeScale is 0.
	/// r grows only after each yield, so the first frame sits at the start. With a 0.5 s duration
	/// and 0.1 s frames, r runs 0, 0.2, 0.4, 0.6, 0.8, about 1. The closing assignment then snaps
	/// to the exact end, which the loop may never draw itself.
	/// </summary>
	private IEnumerator Pop (float distance)
	{
		// Rise into view, or sink out of it.
		Vector3 startPosition = thisTransform.position;
		Vector3 endPosition = startPosition + Vector3.up * distance;
		float r = 0f;
		while (r < 1f) {
			thisTransform.position = Vector3.Lerp (startPosition, endPosition, r);
			yield return null;
			r += Time.deltaTime / Config.POP_UP_DURATION;
		}
		thisTransform.position = endPosition;
	}
	#endregion
}
