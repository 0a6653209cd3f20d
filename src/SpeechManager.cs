/*
 * Shows text in a speech bubble's TextMesh, either for a set time (Say, hidden by Update's
 * countdown) or until the action key is pressed (SayWait). MuteSpeech clears and hides the bubble,
 * and Awake starts it hidden.
 */
using System.Collections;
using UnityEngine;

public class SpeechManager : MonoBehaviour
{
	#region Variables (Private)
	private Renderer thisRenderer;
	private TextMesh textMesh;
	/// <summary>
	/// Seconds left before a timed line hides; 0 means no countdown is running.
	/// </summary>
	private float sayTimer;
	#endregion

	#region Methods (Unity)
	private void Awake ()
	{
		// Initialise the references.
		thisRenderer = GetComponent<Renderer> ();
		textMesh = GetComponent<TextMesh> ();

		// The bubble starts hidden.
		MuteSpeech ();
	}

	private void Update ()
	{
		// Hide the bubble once it has been read.
		if (sayTimer > 0f) {
			sayTimer -= Time.deltaTime;
			if (sayTimer <= 0f) {
				MuteSpeech ();
			}
		}
	}
	#endregion

	#region Methods (Public)
	public void Say (string text)
	{
		ShowSpeech (text);
		// This is set after ShowSpeech, which zeroes the timer, so only Say lines hide on their
		// own.
		sayTimer = Config.SAY_DURATION;
	}

	public IEnumerator SayWait (string text)
	{
		// Show the text until the player presses the action key.
		ShowSpeech (text);
		// This wait uses scaled time, and a press during the first SAY_WAIT_MIN seconds is
		// ignored.
		yield return new WaitForSeconds (Config.SAY_WAIT_MIN);
		// A press while the notebook is open does not count, so Space used inside the notebook
		// never ends a line.
		while (!Input.GetKeyDown (Config.KEY_ACTION) || Notebook.singleton.isNotebookOpen) {
			yield return null;
		}
		MuteSpeech ();
	}

	public void MuteSpeech ()
	{
		sayTimer = 0f;
		textMesh.text = "";
		thisRenderer.enabled = false;
	}

	public void BlankSpeech ()
	{
		// Leaves the bubble visible but empty, unlike MuteSpeech, which hides it.
		ShowSpeech ("");
	}
	#endregion

	#region Methods (Private)
	private void ShowSpeech (string text)
	{
		sayTimer = 0f;
		textMesh.text = text;
		thisRenderer.enabled = true;
	}
	#endregion
}
