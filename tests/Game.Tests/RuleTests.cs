// The rules, branches and error paths that the gameplay rests on.
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : PlayTest
{
	[Fact]
	public void Title_ContinueOnlyWithASavedDayAndEscapeQuits ()
	{
		// No saved day: Down does nothing and Space starts a new game.
		Load ("TitleScene");
		Wait (6f);
		// With no ContinueDay saved, Continue is never lit and Down is ignored.
		Assert.False (Renderer ("ContinueWhite").enabled);
		Press (KeyCode.DownArrow);
		Press (KeyCode.Space);
		Wait (3f);
		Assert.True (Heard ("Scene TutorialScene"));

		// A saved day: Down chooses Continue, which loads that day and keeps the notebook.
		PlayerPrefs.SetInt ("ContinueDay", 2);
		PlayerPrefs.SetInt ("TicksData", 3);
		Load ("TitleScene");
		Wait (6f);
		Press (KeyCode.DownArrow);
		// Down moves the choice to Continue.
		Assert.True (Renderer ("ContinueBlack").enabled);
		Assert.False (Renderer ("StartBlack").enabled);
		Press (KeyCode.Space);
		Wait (3f);
		Assert.True (Heard ("Scene Day2Scene"));
		// Continuing keeps the saved notebook, unlike Start, which clears it.
		Assert.Equal (3, PlayerPrefs.GetInt ("TicksData"));

		Load ("TitleScene");
		// Escape quits at once, without waiting for the fade.
		Press (KeyCode.Escape);
		Assert.True (Engine.hasQuit);
	}

	[Fact]
	public void Schedules_ReadEveryLocationTypeAndEndInSleep ()
	{
		Load ("Day1Scene");
		Wait (7f);
		GuestSchedule stephen = ScheduleManager.singleton.guestSchedules [1];
		// Stephen's day uses five location types and ends back in his room.
		Assert.Equal (new[] { LocationType.Room, LocationType.Convo, LocationType.Area, LocationType.Drop, LocationType.Room }, stephen.schedules.Select (s => s.locationType));
		Assert.Equal ("Count", stephen.schedules [0].animationString);
		Assert.True (stephen.schedules [1].isConvoLeft);
		// Stephen stands on the left of his conversation, and guest 0 on the right of its own.
		Assert.False (ScheduleManager.singleton.guestSchedules [0].schedules [1].isConvoLeft);
		Assert.Equal (204, stephen.schedules [1].locationID);
		// The drop uses item 1 and lasts 12 s.
		Assert.Equal (1, stephen.schedules [3].itemID);
		Assert.Equal (12f, stephen.schedules [3].duration);
		Schedule loiter = ScheduleManager.singleton.guestSchedules [2].schedules [3];
		Assert.Equal (LocationType.Loiter, loiter.locationType);
		Assert.Equal (104, loiter.locationID);
		Assert.Equal (LocationType.Staff, ScheduleManager.singleton.guestSchedules [4].schedules [1].locationType);

		// Past its last schedule, a guest goes to sleep in its room, and the first asleep brings the night.
		GuestSchedule mich = ScheduleManager.singleton.guestSchedules [4];
		// Moving the counter to the end forces the case past the last schedule.
		mich.scheduleCounter = mich.schedules.Count;
		mich.DeliverNextSchedule ();
		Wait (2f);
		Assert.Equal ("Sleep", GuestManager.singleton.guests [4].animator.state);
		Assert.True (Heard ("Music NightMusic"));
	}

	[Fact]
	public void Notebook_IsSavedAsBitsAndRestoredTheNextDay ()
	{
		BeginDay ("Day1Scene");
		Press (KeyCode.Tab);
		// Space ticks [0,0]; Right, Down and two Spaces cross [1,1].
		Press (KeyCode.Space);
		Press (KeyCode.RightArrow);
		Press (KeyCode.DownArrow);
		Press (KeyCode.Space);
		Press (KeyCode.Space);
		Press (KeyCode.Tab);
		Notebook.singleton.SaveNotebook ();
		// Ticks and crosses are stored as separate bit fields, with [0,0] as bit 0 and [1,1] as
		// bit 6.
		Assert.Equal (1, PlayerPrefs.GetInt ("TicksData"));
		Assert.Equal (1 << 6, PlayerPrefs.GetInt ("CrossesData"));

		Load ("Day2Scene");
		Wait (0.1f);
		// Within 0.1 s the next day restores them. A marked cell hides its question mark, while an
		// unmarked one such as [2,0] keeps it.
		Assert.True (Notebook.singleton.ticks [0, 0].enabled);
		Assert.True (Notebook.singleton.crosses [1, 1].enabled);
		Assert.False (Notebook.singleton.ticks [1, 1].enabled);
		Assert.False (Notebook.singleton.ticks [0, 0].transform.parent.Find ("Question").GetComponent<Renderer> ().enabled);
		Assert.True (Notebook.singleton.ticks [2, 0].transform.parent.Find ("Question").GetComponent<Renderer> ().enabled);
	}

	[Fact]
	public void Accusation_StopsAtTheEndsAndWaitsForTheNotebook ()
	{
		BeginDay ("Day3Scene");
		GameManager.singleton.StartCoroutine (GameManager.singleton.EndDay ());
		Wait (3f);

		// With the notebook open, Space leaves the Resistance's line alone.
		int lines = Count ("Boy: !");
		Press (KeyCode.Tab);
		Press (KeyCode.Space);
		Press (KeyCode.Tab);
		Wait (1f);
		Assert.Equal (lines, Count ("Boy: !"));
		Spaces (8);
		Wait (2f);
		// Left on the first choice stays on Naima and hides the left arrow. Five Rights stop at
		// Mich, the last, and hide the right arrow.
		Press (KeyCode.LeftArrow);
		Assert.True (Renderer ("AccuseNaima").enabled);
		Assert.False (Renderer ("AccLeft").enabled);
		for (int i = 0; i < 5; i++) {
			Press (KeyCode.RightArrow);
		}
		Assert.True (Renderer ("AccuseMich").enabled);
		Assert.False (Renderer ("AccRight").enabled);
		// Only one Accuse portrait is lit.
		Assert.Equal (1, Engine.Objects.Count (o => o.name.StartsWith ("Accuse") && o.GetComponent<Renderer> ().enabled));

		// With the notebook open, the arrows and Space leave the choice alone.
		Press (KeyCode.Tab);
		Press (KeyCode.LeftArrow);
		Press (KeyCode.Space);
		Press (KeyCode.Tab);
		Assert.True (Renderer ("AccuseMich").enabled);
		Press (KeyCode.Space);
		Wait (2f);
		Assert.True (Heard ("Resistance: Mich... That makes sense..."));
		// Mich's index, 4, is saved as the accused.
		Assert.Equal (4, PlayerPrefs.GetInt ("AccusedID"));
	}

	[Fact]
	public void Conclusion_AnyoneButStephenIsADefeat ()
	{
		// Index 3 is not Stephen, so the defeat plays: End3, a crying boy, no win music, and the
		// conclusion audio at pitch 0.7.
		PlayerPrefs.SetInt ("AccusedID", 3);
		Load ("ConclusionScene");
		Wait (16f);
		Assert.Equal ("End3", Find ("Suitcase").GetComponent<Animator> ().state);
		Assert.False (Heard ("Music WinMusic"));
		Assert.True (Renderer ("Defeat").enabled);
		Assert.True (Renderer ("Fail").enabled);
		Assert.False (Renderer ("Success").enabled);
		Assert.Equal ("Cry", Find ("Boy").GetComponent<Animator> ().state);
		Assert.Equal (0.7f, Find ("ConclusionAudio").GetComponent<AudioSource> ().pitch);
	}

	[Fact]
	public void Item_CarriedToStaffGetsTheClueAndStaysCarried ()
	{
		// William drops the banknote in the lobby; the boy catches it as it falls and carries it to the clerk.
		BeginDay ("Day1Scene");
		ClimbTo (1);
		// The 62 s and 2.9 s waits time the boy's arrival and his Space to the banknote's fall.
		Wait (62f);
		Press (KeyCode.RightArrow, 5.6f);
		Wait (2.9f);
		Press (KeyCode.Space);
		Press (KeyCode.RightArrow, 1f);
		Press (KeyCode.Space);
		Assert.True (Heard ("Clerk: Mr. Stephen bought every box of chocolates"));
		// Getting the clue does not take the banknote, which stays at the carry point's origin.
		Assert.Equal (Vector3.zero, Find ("CarryPoint").transform.Find ("Banknote(Clone)").localPosition);
	}

	[Fact]
	public void Bed_WaitsWhileTheNotebookIsOpen ()
	{
		BeginDay ("Day1Scene");
		Press (KeyCode.LeftArrow, 0.4f);
		WaitFor ("Boy: zzz", 200f);
		Press (KeyCode.Tab);
		// With the notebook open, Space ticks [0,0] instead of going to bed, and play goes on.
		Press (KeyCode.Space);
		Assert.True (Notebook.singleton.ticks [0, 0].enabled);
		Assert.Equal (GameState.Play, GameManager.singleton.gameState);
		Press (KeyCode.Tab);
		Press (KeyCode.Space);
		Wait (1f);
		Assert.Equal (Config.BED_POSITION, PlayerController.singleton.thisTransform.position);
	}

	[Fact]
	public void Escape_WithTheNotebookOpenTheTitleStillFadesIn ()
	{
		BeginDay ("Day1Scene");
		Press (KeyCode.Tab);
		Press (KeyCode.Escape);
		// The title fade reaches full alpha even though the notebook had set the time scale to 0.
		Wait (6f);
		Assert.True (Heard ("Scene TitleScene"));
		Assert.Equal (1f, Renderer ("TitleText").material.color.a);
	}

	[Fact]
	public void Staff_TheManagerTipsAfterTheTutorial ()
	{
		BeginDay ("Day2Scene");
		ClimbTo (1);
		Press (KeyCode.RightArrow, 0.6f);
		Press (KeyCode.Space);
		// Day 2's manager answers without the tutorial's "Hmmm" question.
		Assert.Contains (Host.log, l => l.Contains ("Manager: ") && !l.Contains ("Hmmm"));
	}
}
