// One test for each part of the game, each played from its scene with keys.
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : PlayTest
{
	[Fact]
	public void Title_FadesInThenStartClearsTheSaveAndLoadsTheTutorial ()
	{
		// Seeded with a non-zero notebook, so the last assertion shows that Start wipes it.
		PlayerPrefs.SetInt ("TicksData", 5);
		Load ("TitleScene");
		Wait (1f);
		// One second in, the title has not begun to fade in; by six seconds it is fully opaque.
		Assert.Equal (0f, Renderer ("TitleText").material.color.a);
		Wait (5f);
		Assert.Equal (1f, Renderer ("TitleText").material.color.a);
		Assert.True (Find ("PressStart").activeSelf);
		Press (KeyCode.Space);
		Wait (3f);
		// Scene loads show in the host's log as "Scene " plus the name, which Heard matches as a
		// substring.
		Assert.True (Heard ("Scene TutorialScene"));
		Assert.Equal (0, PlayerPrefs.GetInt ("TicksData"));
	}

	[Fact]
	public void Intro_SpaceLoadsTheFirstDay ()
	{
		Load ("IntroScene");
		Wait (1f);
		Press (KeyCode.Space);
		// Checked straight after the press, with no Wait, so the intro switches scenes on the key
		// press itself.
		Assert.True (Heard ("Scene Day1Scene"));
	}

	[Fact]
	public void DayBegins_NightFadesTheResistanceAnnouncesAndTheGuestsSetOff ()
	{
		Load ("Day3Scene");
		// Seven seconds covers the night fade and the Resistance's rise, and its first day-3 line
		// is then showing.
		Wait (7f);
		Assert.True (Find ("ScaryMask").activeSelf);
		Assert.True (Heard ("Sound bird"));
		Assert.True (Heard ("Music DayMusic"));
		Assert.False (Renderer ("Heading").enabled);
		Assert.Equal (Config.CAMERA_NORMAL_SIZE, Camera.main.orthographicSize);
		Assert.True (Heard ("Resistance: Psst! It's the last day, kid!"));
		Assert.Equal (GameState.Intro, GameManager.singleton.gameState);
		// Three presses: the two day-3 lines from Resistance.AnnounceDay and the boy's "!" reply.
		// Until then the state stays Intro.
		Spaces (3);
		Wait (1f);
		Assert.Equal (GameState.Play, GameManager.singleton.gameState);
		Wait (1f);
		// One second after Play begins, guest 0 is already in its first scheduled animation.
		Assert.Equal ("Smoke", GuestManager.singleton.guests [0].animator.state);
		Press (KeyCode.Escape);
		Assert.True (Heard ("Scene TitleScene"));
	}

	[Fact]
	public void Guests_LiveTheirDayAndGoToSleep ()
	{
		BeginDay ("Day1Scene");
		// Night music starts as soon as a guest falls asleep, before all of them do, hence 1 to 4
		// sleepers and no "zzz" from the boy yet.
		WaitFor ("Music NightMusic", 200f);
		int asleep = GuestManager.singleton.guests.Count (g => g.animator.state == "Sleep");
		Assert.InRange (asleep, 1, 4);
		Assert.False (Heard ("Boy: zzz"));
		WaitFor ("Boy: zzz", 100f);
		// Indexed by guestID, so guest 0 sleeps behind Door201 and guest 4 behind Door303, each at
		// the door plus Config.ROOM_OFFSET.
		int[] roomIDs = { 201, 202, 301, 302, 303 };
		foreach (Guest guest in GuestManager.singleton.guests) {
			Assert.Equal ("Sleep", guest.animator.state);
			Assert.Equal (Find ("Door" + roomIDs [guest.guestID]).transform.position + Config.ROOM_OFFSET, guest.transform.position);
		}
		// What the day's schedules leave behind: a turned elevator hand, a dropped cigarette at y
		// 2307, the clerk's "... ..." line and the bed's prompt icons.
		Assert.NotEqual (Vector3.zero, Find ("Elevator4").transform.Find ("Hand").eulerAngles);
		Assert.Contains (Engine.Objects, o => o.name == "Cigarette(Clone)" && o.transform.position.y == 2307f);
		Assert.True (Heard ("Clerk: ... ..."));
		Assert.True (Find ("Bed").transform.Find ("Icons").gameObject.activeSelf);
	}

	[Fact]
	public void Eavesdropping_RealLinesOnlyHiddenOnTheLine ()
	{
		BeginTutorial ();
		WaitFor ("Waiter: ... ...", 20f);

		// Up to the restaurant, in the open on the waiter's line.
		Press (KeyCode.LeftArrow, 0.95f);
		Press (KeyCode.UpArrow);
		Wait (0.8f);
		Press (KeyCode.RightArrow, 5.8f);
		// The log length is taken here, so only lines spoken after arriving are searched.
		int open = Host.log.Count;
		Wait (8f);
		// In the open, the pair speak one of the Config reprimand lines instead of their
		// conversation.
		Assert.Contains (Host.log.Skip (open), l => l.Contains ("Waiter: " + Config.CONVO_REPRIMAND_0) || l.Contains ("Debbie: " + Config.CONVO_REPRIMAND_1));

		// Hidden under the plant: the real lines.
		Press (KeyCode.Space);
		Assert.Equal (PlayerState.Cover, PlayerController.singleton.playerState);
		Assert.True (Heard ("Sound coverHide"));
		int hidden = Host.log.Count;
		Wait (8f);
		// Hidden, exactly two lines arrive in eight seconds, and none has the ellipsis or the
		// reprimand wording heard in the open.
		string[] said = Host.log.Skip (hidden).Where (l => l.Contains ("Waiter: ") || l.Contains ("Debbie: ")).ToArray ();
		Assert.Equal (2, said.Length);
		Assert.DoesNotContain (said, l => l.Contains ("...") || l.Contains ("snoop") || l.Contains ("eavesdropping"));
	}

	[Fact]
	public void Boy_WalksTakesTheStairsAndTheCameraFollows ()
	{
		BeginDay ("Day1Scene");
		PlayerController boy = PlayerController.singleton;
		// A 0.2 s walk left flips the sprite to a negative x scale and takes the boy past x -1600.
		// A tenth of a second after release, he is Idle.
		Press (KeyCode.LeftArrow, 0.2f);
		Assert.True (boy.flipTransform.localScale.x < 0f);
		Assert.Equal ("Walk", boy.animator.state);
		Assert.True (boy.thisTransform.position.x < -1600f);
		Wait (0.1f);
		Assert.Equal ("Idle", boy.animator.state);

		Press (KeyCode.RightArrow, 0.5f);
		// From the start, 0.5 s right reaches the stairs. Up then lands him on floor 1 at (-1700,
		// 732), with the stairs' icons shown.
		Press (KeyCode.UpArrow);
		Wait (0.8f);
		Assert.Equal (1, boy.currentFloor);
		Assert.Equal (new Vector3 (-1700f, 732f, 0f), boy.thisTransform.position);
		Assert.True (Heard ("Sound stair"));
		Assert.True (Find ("Stair1").transform.Find ("Icons").gameObject.activeSelf);
		Wait (2f);
		// Two seconds later the camera has followed him, with its y between 900 and 940.
		Assert.InRange (Camera.main.transform.position.y, 900f, 940f);

		// No control with the notebook open.
		Press (KeyCode.Tab);
		// With the notebook open, the arrow moves only the notebook cursor, so x is still -1700
		// after it closes.
		Press (KeyCode.RightArrow, 0.5f);
		Press (KeyCode.Tab);
		Assert.Equal (-1700f, boy.thisTransform.position.x);
		// Down works again once the notebook is closed, taking him back to floor 0.
		Press (KeyCode.DownArrow);
		Wait (0.8f);
		Assert.Equal (0, boy.currentFloor);
	}

	[Fact]
	public void Boy_GetsAStaffCluesAndLooksAtTheMap ()
	{
		BeginDay ("Day1Scene");
		ClimbTo (1);
		// 1.85 s right from the stairs reaches the receptionist, whose icons show he can be talked
		// to.
		Press (KeyCode.RightArrow, 1.85f);
		Assert.True (Find ("Receptionist").transform.Find ("Icons").gameObject.activeSelf);
		Press (KeyCode.Space);
		Assert.True (Heard ("Receptionist: Miss Naima asked to pay her bill next year. Or never."));
		Assert.True (Heard ("Sound receptionBell"));

		// A further 3.4 s right reaches the map, and Space zooms the camera to CAMERA_SCOPE_SIZE.
		Press (KeyCode.RightArrow, 3.4f);
		Press (KeyCode.Space);
		Wait (1f);
		Assert.Equal (Config.CAMERA_SCOPE_SIZE, Camera.main.orthographicSize);
		// Opening and closing the notebook in scope keeps the zoom.
		Mark (0, 1);
		Wait (1f);
		Assert.Equal (Config.CAMERA_SCOPE_SIZE, Camera.main.orthographicSize);
		Vector3 position = PlayerController.singleton.thisTransform.position;
		// The arrows do not walk the boy while in scope.
		Press (KeyCode.LeftArrow, 0.5f);
		Assert.Equal (position, PlayerController.singleton.thisTransform.position);
		// Space again leaves scope, restoring the normal zoom and Normal state.
		Press (KeyCode.Space);
		Wait (1f);
		Assert.Equal (Config.CAMERA_NORMAL_SIZE, Camera.main.orthographicSize);
		Assert.Equal (PlayerState.Normal, PlayerController.singleton.playerState);
	}

	[Fact]
	public void Notebook_StopsTimeAndCyclesQuestionTickCross ()
	{
		BeginDay ("Day1Scene");
		Press (KeyCode.Tab);
		Assert.True (Find ("Pages").activeSelf);
		// Opening the notebook pauses the game by setting the time scale to 0.
		Assert.Equal (0f, Time.timeScale);
		Press (KeyCode.RightArrow);
		// Right then Down puts the cursor on cell [1,1], which shows its highlight.
		Press (KeyCode.DownArrow);
		Renderer tick = Notebook.singleton.ticks [1, 1], cross = Notebook.singleton.crosses [1, 1];
		Renderer question = tick.transform.parent.Find ("Question").GetComponent<Renderer> ();
		Assert.True (tick.transform.parent.Find ("Highlight").GetComponent<Renderer> ().enabled);
		// Each Space steps question, tick, cross and back to question, with one pencil sound per
		// press.
		Press (KeyCode.Space);
		Assert.True (tick.enabled && !question.enabled);
		Press (KeyCode.Space);
		Assert.True (cross.enabled && !tick.enabled);
		Press (KeyCode.Space);
		Assert.True (question.enabled && !cross.enabled);
		Assert.Equal (3, Count ("Sound pencil"));
		Press (KeyCode.Tab);
		// Closing the notebook restores a time scale of 1.
		Assert.Equal (1f, Time.timeScale);
		Assert.False (Find ("Pages").activeSelf);
	}

	[Fact]
	public void Tutorial_FourTasksCheckedInTheNotebookThenTheResistance ()
	{
		BeginTutorial ();
		// The boy's "!!" ends the manager's opening lines, and play begins.
		Assert.True (Heard ("Boy: !!"));
		Assert.Equal (GameState.Play, GameManager.singleton.gameState);

		// Mich asleep: peek into his room, tick [4,0].
		Press (KeyCode.LeftArrow, 0.95f);
		Press (KeyCode.UpArrow);
		Wait (0.8f);
		Press (KeyCode.UpArrow);
		Wait (0.8f);
		Press (KeyCode.RightArrow, 4.6f);
		Wait (0.5f);
		Press (KeyCode.Space);
		Wait (1f);
		// Peeking into the room turns on the hotel material's cutoff, which opens the wall.
		Assert.Equal (1f, Renderer ("Hotel").sharedMaterial.GetFloat ("_isCutoffOn"));
		Press (KeyCode.Space);
		Press (KeyCode.LeftArrow, 4.6f);
		Press (KeyCode.DownArrow);
		Wait (0.8f);
		Press (KeyCode.DownArrow);
		Wait (0.8f);
		Press (KeyCode.RightArrow, 0.6f);
		Press (KeyCode.Space);
		Assert.True (Heard ("Manager: Hmmm, did you record if Mich is sleeping on your notebook?"));
		// Marking between two talks changes the manager's answer, so the check reads the notebook
		// at the moment of talking.
		Mark (4, 1);
		Press (KeyCode.Space);
		Wait (2f);
		Assert.True (Heard ("Manager: Still sleeping, eh?"));
		Spaces (9);

		// The package is Stephen's, tick [1,0].
		Press (KeyCode.RightArrow, 5.25f);
		Press (KeyCode.Space);
		Press (KeyCode.LeftArrow, 1.56f);
		Press (KeyCode.Space);
		Assert.True (Heard ("Stephen: That's my package!"));
		// The tick goes in only after Stephen's claim is heard.
		Mark (1, 1);
		Press (KeyCode.LeftArrow, 0.5f);
		Press (KeyCode.Space);
		Press (KeyCode.LeftArrow, 3.2f);
		Press (KeyCode.Space);
		Wait (2f);
		Spaces (7);

		// William picks the roof flowers, tick [3,0].
		Press (KeyCode.LeftArrow, 0.95f);
		// floor names the floor each Up press reaches, ending on 4.
		for (int floor = 2; floor <= 4; floor++) {
			Press (KeyCode.UpArrow);
			Wait (0.8f);
		}
		Press (KeyCode.RightArrow, 5.2f);
		// William is picking the roof flowers when the boy arrives, which Mark(3,1) records.
		Assert.Equal ("PickFlowers", GuestManager.singleton.guests [3].animator.state);
		Mark (3, 1);
		Press (KeyCode.LeftArrow, 5.2f);
		for (int floor = 4; floor >= 2; floor--) {
			Press (KeyCode.DownArrow);
			Wait (0.8f);
		}
		Press (KeyCode.RightArrow, 0.6f);
		Press (KeyCode.Space);
		Wait (2f);
		Spaces (9);

		// Debbie dislikes the food, cross [2,0].
		Press (KeyCode.LeftArrow, 0.95f);
		Press (KeyCode.UpArrow);
		Wait (0.8f);
		Press (KeyCode.RightArrow, 5.8f);
		Press (KeyCode.Space);
		// Waits up to 20 s for Debbie's complaint, heard while hidden. Mark(2,2) presses twice to
		// reach a cross.
		WaitFor ("Debbie: Cold, grey and sad. I don't like this food one bit.", 20f);
		Mark (2, 2);
		Press (KeyCode.Space);
		Press (KeyCode.LeftArrow, 5.8f);
		Press (KeyCode.DownArrow);
		Wait (0.8f);
		Press (KeyCode.RightArrow, 0.6f);
		Press (KeyCode.Space);
		Wait (2f);
		Spaces (3);
		// Once this task is done, guest 3's GameObject is inactive.
		Assert.False (GuestManager.singleton.guests [3].gameObject.activeSelf);

		// Night, the bed, the Resistance's briefing, and the first day.
		Press (KeyCode.LeftArrow, 0.95f);
		Press (KeyCode.DownArrow);
		Wait (0.8f);
		Press (KeyCode.LeftArrow, 0.7f);
		Press (KeyCode.Space);
		Wait (3f);
		// Space at the bed ends the tutorial day and brings the Resistance's briefing.
		Assert.True (Heard ("Resistance: Hey you! Lobby boy!"));
		Spaces (28);
		Press (KeyCode.Space);

		// The camera eases out from the basement, with no jump in size.
		for (int frame = 0; frame < 150; frame++) {
			float size = Camera.main.orthographicSize;
			Wait (Time.STEP);
			// Over 150 Time.STEP frames, the size may grow by up to 50 per frame and never
			// shrinks.
			Assert.InRange (Camera.main.orthographicSize - size, 0f, 50f);
		}
		Wait (5f);
		Assert.True (Heard ("Scene Day1Scene"));
		// The tutorial saves day 1 as the day to continue from.
		Assert.Equal (1, PlayerPrefs.GetInt ("ContinueDay"));
	}

	[Fact]
	public void Bed_EndsTheDayOnceAllowed ()
	{
		BeginDay ("Day2Scene");
		// Before the boy is sleepy, Space at the bed is refused and play goes on.
		Press (KeyCode.LeftArrow, 0.4f);
		Press (KeyCode.Space);
		Wait (1f);
		Assert.Equal (GameState.Play, GameManager.singleton.gameState);
		Press (KeyCode.RightArrow, 0.4f);
		// Once the boy's "zzz" is heard, the same bed press is accepted.
		WaitFor ("Boy: zzz", 300f);
		// Ticks [0,0], saved below as TicksData 1.
		Mark (0, 1);
		Press (KeyCode.LeftArrow, 0.4f);
		Press (KeyCode.Space);
		Wait (1f);
		Assert.Equal (Config.BED_POSITION, PlayerController.singleton.thisTransform.position);
		WaitFor ("Resistance: Good work today, kid.", 3f);
		Assert.True (Heard ("Music ResistanceMusic"));
		// Day 2 takes AnnounceEndDay's last-chance branch: "Good work", the last-chance line and
		// the boy's night text, three presses.
		Spaces (3);
		Wait (3f);
		// The camera pulls back to the background size, and the night exterior is fully shown
		// before day 3 loads.
		Assert.Equal (Config.CAMERA_BACKGROUND_SIZE, Camera.main.orthographicSize);
		Assert.Equal (1f, Renderer ("ExteriorNight").material.color.a);
		Wait (1f);
		Assert.True (Heard ("Scene Day3Scene"));
		Assert.Equal (3, PlayerPrefs.GetInt ("ContinueDay"));
		Assert.Equal (1, PlayerPrefs.GetInt ("TicksData"));
	}

	[Fact]
	public void Accusation_TheChoiceIsSavedAndTheConclusionLoads ()
	{
		BeginDay ("Day3Scene");
		// Ticks [1,0]. Starting EndDay saves it at once as TicksData 2, before any wait.
		Mark (1, 1);
		GameManager.singleton.StartCoroutine (GameManager.singleton.EndDay ());
		Assert.Equal (2, PlayerPrefs.GetInt ("TicksData"));
		WaitFor ("Resistance: I'm back!", 4f);
		Spaces (8);
		Wait (2f);
		Assert.True (Heard ("Music AccusationMusic"));
		// One Right from the first choice selects Stephen.
		Press (KeyCode.RightArrow);
		Assert.True (Renderer ("AccuseStephen").enabled);
		Press (KeyCode.Space);
		Wait (2f);
		Assert.True (Heard ("Resistance: So it was Stephen?"));
		Spaces (3);

		// Tab as the black fades in fully: the conclusion still plays.
		Renderer black = HotelManager.singleton.blackForeground;
		// Steps until one more frame would finish the fade, so the Tab lands on the fade's last
		// frame.
		while (black.material.color.a + Time.STEP / Config.SLOW_FADE_TIME < 1f) {
			Wait (Time.STEP);
		}
		Press (KeyCode.Tab);
		Wait (3f);
		Assert.True (Heard ("Scene ConclusionScene"));
		Assert.True (Heard ("Music ConclusionMusic"));
		// Stephen's index, 1, is saved, and both the continue day and the notebook are reset to 0.
		Assert.Equal (1, PlayerPrefs.GetInt ("AccusedID"));
		Assert.Equal (0, PlayerPrefs.GetInt ("ContinueDay"));
		Assert.Equal (0, PlayerPrefs.GetInt ("TicksData"));
	}

	[Fact]
	public void Conclusion_StephenWinsTheStatue ()
	{
		// Index 1 is Stephen, the winning choice.
		PlayerPrefs.SetInt ("AccusedID", 1);
		Load ("ConclusionScene");
		Wait (16f);
		Assert.True (Heard ("Music ConclusionMusic"));
		Assert.True (Heard ("Sound Suitcase"));
		Assert.True (Heard ("Music WinMusic"));
		// The win ending within 16 s: suitcase End1, victory and success signs, the boy as a
		// statue, and five banner sounds.
		Assert.Equal ("End1", Find ("Suitcase").GetComponent<Animator> ().state);
		Assert.True (Renderer ("Victory").enabled);
		Assert.True (Renderer ("Success").enabled);
		Assert.Equal ("Statue", Find ("Boy").GetComponent<Animator> ().state);
		Assert.Equal (5, Count ("Sound Banner"));
		Press (KeyCode.Space);
		Wait (3f);
		Assert.True (Heard ("Scene TitleScene"));
	}

	[Fact]
	public void Scenery_MovesAndTheScreenIsSetUp ()
	{
		// Set visible first, so the later check shows that the scene hides the cursor.
		Cursor.visible = true;
		Load ("Day1Scene");
		float cloudY = Find ("Cloud0").transform.position.y;
		Wait (1f);
		Assert.NotEqual (cloudY, Find ("Cloud0").transform.position.y);
		Assert.NotEqual (0f, Find ("Pendulum").transform.eulerAngles.z);
		// Even after a second, the clock pointers sit within 0.1 degree of about 159 and -12
		// degrees.
		Assert.InRange (Find ("ShortPointer").transform.eulerAngles.z, 158.9f, 159.1f);
		Assert.InRange (Find ("LongPointer").transform.eulerAngles.z, -12.1f, -11.9f);
		// The screen is fixed to 16:9, with vSync on every vertical blank.
		Assert.Equal (1920f / 1080f, Camera.main.aspect);
		Assert.False (Cursor.visible);
		Assert.Equal (1, QualitySettings.vSyncCount);

		Load ("TitleScene");
		float shadowX = Find ("Shadow0").transform.position.x;
		Wait (6f);
		// On the title, the shadows drift and PressStart's alpha keeps changing.
		Assert.NotEqual (shadowX, Find ("Shadow0").transform.position.x);
		float alpha = Renderer ("PressStart").material.color.a;
		Wait (0.5f);
		Assert.NotEqual (alpha, Renderer ("PressStart").material.color.a);
	}

	[Fact]
	public void Sound_ARoomIsHeardOnlyWhileTheBoyPeeks ()
	{
		BeginDay ("Day3Scene");
		ClimbTo (2);
		// On day 3, 1.04 s right from the floor-2 stairs stops at a room whose smoking sounds stay
		// silent from outside.
		Press (KeyCode.RightArrow, 1.04f);
		Wait (2f);
		Assert.False (Heard ("Sound cigToke"));
		Press (KeyCode.Space);
		Wait (2f);
		Assert.True (Heard ("Sound cigToke"));
		// While peeking, the room's sounds play and the music is low-pass filtered.
		Assert.True (Find ("MusicManager").GetComponent<AudioLowPassFilter> ().enabled);
		Press (KeyCode.Space);
		// The count is taken on leaving. No new toke sounds follow in 3 s, the filter is off and
		// the wall is closed again.
		int heard = Count ("Sound cigToke");
		Wait (3f);
		Assert.Equal (heard, Count ("Sound cigToke"));
		Assert.False (Find ("MusicManager").GetComponent<AudioLowPassFilter> ().enabled);
		Assert.Equal (0f, Renderer ("Hotel").sharedMaterial.GetFloat ("_isCutoffOn"));
	}

	// Open the notebook, go to column guestID of the first row, press Space that often, close it.
	private static void Mark (int guestID, int presses)
	{
		// One press gives a tick, two a cross, and three bring back the question mark. Stepping
		// back left returns the cursor to column 0, where the next Mark expects it.
		Press (KeyCode.Tab);
		for (int i = 0; i < guestID; i++) {
			Press (KeyCode.RightArrow);
		}
		for (int i = 0; i < presses; i++) {
			Press (KeyCode.Space);
		}
		for (int i = 0; i < guestID; i++) {
			Press (KeyCode.LeftArrow);
		}
		Press (KeyCode.Tab);
	}
}
