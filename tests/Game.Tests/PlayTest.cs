// Plays the host's scenes with keys, as a player would, and reads what the host wrote down.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class PlayTest
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this clears the saves before every one; the
	/// static Host is shared, so tests can't run in parallel.
	/// </summary>
	protected PlayTest ()
	{
		// Each test starts with no saved game.
		PlayerPrefs.DeleteAll ();
	}

	protected static void Load (string sceneName) => Host.Start (sceneName);
	protected static void Wait (float seconds) => Host.Run (seconds);
	protected static void Press (KeyCode key, float seconds = 0f) => Host.Key (key, seconds);
	protected static bool Heard (string text) => Host.log.Any (line => line.Contains (text));
	protected static int Count (string text) => Host.log.Count (line => line.Contains (text));
	protected static GameObject Find (string name) => Engine.Objects.First (o => o.name == name);
	protected static Renderer Renderer (string name) => Find (name).GetComponent<Renderer> ();

	protected static void Spaces (int count)
	{
		for (int i = 0; i < count; i++) {
			Press (KeyCode.Space);
			// Presses are spaced so each line has shown before the next one; SayWait reads the key
			// only after Config.SAY_WAIT_MIN.
			Wait (0.6f);
		}
	}

	// Days 1 to 3: the night fades, the Resistance's three lines, and it sinks away.
	protected static void BeginDay (string sceneName)
	{
		Load (sceneName);
		Wait (7f);
		Spaces (3);
		Wait (1f);
	}

	// Day 0: the night fades, then the manager's fourteen lines.
	protected static void BeginTutorial ()
	{
		Load ("TutorialScene");
		Wait (10f);
		Spaces (14);
	}

	protected static void WaitFor (string text, float seconds)
	{
		// This checks once a second, so it may run up to a second past the line.
		for (float waited = 0f; waited < seconds && !Heard (text); waited += 1f) {
			Wait (1f);
		}
		Assert.True (Heard (text), "never heard: " + text + "\n" + string.Join ("\n", Host.log.Skip (Host.log.Count - 15)));
	}

	// From the boy's bed in the basement up the stairs to a floor, at the stairs' left end.
	protected static void ClimbTo (int floor)
	{
		Press (KeyCode.RightArrow, 0.3f);
		for (int i = 0; i < floor; i++) {
			Press (KeyCode.UpArrow);
			Wait (0.8f);
		}
	}
}
