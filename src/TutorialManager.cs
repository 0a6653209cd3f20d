/*
 * Runs the scripted tutorial day and the basement scene that follows it. Each tutorial stage is a
 * coroutine that puts the game in the Tutorial state, stores its stage in tutorialID, walks the
 * player to the manager, plays dialogue one line at a time through SayWait, and then sets the
 * state back to Play. CheckNotebook is the gate between stages: it checks the notebook cell that
 * the current stage asked for, then either starts the next stage or repeats a hint. The code
 * drives the player, notebook, camera and other managers through their static singletons rather
 * than through references of its own.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the last instance to wake wins.
	/// </summary>
	public static TutorialManager singleton;
	
	[HideInInspector]
	public int tutorialID;
	
	bool toContinue;
	
	SpeechManager speechManager;
	public GameObject package;
	
	Animator anim;
	
	private void Awake()
	{
		singleton = this;
		
		// Expects a child called "Person" with a "SpeechBubble" child; Find returns null if they
		// are missing, and the chained call then throws.
		speechManager = transform.Find("Person").Find("SpeechBubble").GetComponent<SpeechManager>();
		anim = transform.Find("Person").GetComponent<Animator>();
	}
	
	/// <summary>
	/// Moves the player to Config.TUTORIAL_POSITION one physics step at a time, so the stages can
	/// say their lines face to face.
	/// </summary>
	public IEnumerator WalkToManager()
	{
		yield return null;
		
		// Velocity is cleared so the rigidbody does not fight the direct position changes made
		// below.
		PlayerController.singleton.thisRigidbody2D.velocity = Vector2.zero;
		PlayerController.singleton.flipTransform.Flip(false);
		PlayerController.singleton.animator.Play("Walk");
		
		bool hasReached = false;
		
		while(!hasReached)
		{
			// MoveTowards covers at most PLAYER_MOVE_SPEED × fixedDeltaTime per step and lands
			// exactly on the target once it is within that distance, so the equality check below
			// can end the loop.
			PlayerController.singleton.thisTransform.position = Vector2.MoveTowards(PlayerController.singleton.thisTransform.position, Config.TUTORIAL_POSITION, Config.PLAYER_MOVE_SPEED * Time.fixedDeltaTime);
			if(PlayerController.singleton.thisTransform.position == Config.TUTORIAL_POSITION) hasReached = true;
			yield return new WaitForFixedUpdate();
		}
		
		PlayerController.singleton.animator.Play("Idle");
		// The player is turned the other way for the walk and turned back once they arrive.
		PlayerController.singleton.flipTransform.Flip(true);
	}
	
	/// <summary>
	/// Opening stage. It teleports the player to the tutorial spot on floor 1 instead of walking
	/// them there, and sets tutorialID to 0 so the first CheckNotebook checks the Mich task.
	/// </summary>
	public IEnumerator TutorialSequence()
	{
		GameManager.singleton.gameState = GameState.Tutorial;
		PlayerController.singleton.speechManager.Say("!!");
		
		// The player's "!!" stays on screen for three seconds before the scene setup and the
		// manager's first line.
		yield return new WaitForSeconds(3f);

		tutorialID = 0;
		Notebook.singleton.TutorialSetup(0);
		
		PlayerController.singleton.thisTransform.position = Config.TUTORIAL_POSITION;
		PlayerController.singleton.currentFloor = 1;
		PlayerController.singleton.flipTransform.Flip(true);

		yield return new WaitForSeconds(0.8f);

		{
			// Talk is replayed before every manager line, so the animation restarts with each
			// line. Each SayWait is awaited, so the lines play strictly one after another.
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Alright kid, listen up! Pay attention! Press space when you've paid attention!"));
			yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("!"));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("As the new lobby boy at the Maquisard Hotel, it's up to you to provide excellent service to your guests."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Now it looks like you're extremely new, so I'll start with the basics!"));
			yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("?"));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("To move around this fine hotel, use the arrow keys."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("And to interact with people and things, press the space bar."));
			yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("?"));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("People and things you can interact with will have a circle above them! Everyone knows that!"));
			yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("!"));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Now, go check on Mich's room and see if he is still sleeping."));
			yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("?"));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("The room numbers of all the guests are in your employee notebook! Press tab to read it."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Record on your notebook if Mich is still sleeping and report back to me!"));
			
			// Play is set only after the last line, so the Tutorial state covers the whole
			// conversation.
			GameManager.singleton.gameState = GameState.Play;
		}
	}
	
	IEnumerator TutorialSequence1()
	{
		
		GameManager.singleton.gameState = GameState.Tutorial;
		// tutorialID is set before the first yield, so it already changes during the
		// StartCoroutine call made from CheckNotebook.
		tutorialID = 1;
		Notebook.singleton.TutorialSetup(1);
		
		yield return StartCoroutine(WalkToManager());
		
		{
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Still sleeping, eh?"));
			yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("..."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Now, go get a package from the Gift Shop."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Show it to the guests to find out who owns it."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Record it on your notebook and report back to me."));
			yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("?"));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("The Gift Shop's on the other side of the lobby."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("And if you want to know where a guest is, just check one of the maps on the each floor. They'll show you the whole hotel."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Once you've delivered the package, mark down who you gave it to in your notebook."));
			
			package.SetActive(true);
			
			GameManager.singleton.gameState = GameState.Play;
		}



	}
	
	IEnumerator TutorialSequence2()
	{
		
		GameManager.singleton.gameState = GameState.Tutorial;
		tutorialID = 2;
		Notebook.singleton.TutorialSetup(2);
		
		yield return StartCoroutine(WalkToManager());
		
		{
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Any trouble delivering the package?"));
			yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("..."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("You might work out here after all."));

			yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("..."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Now, someone's been picking our flowers on the roof. Go see if you can find out who it is."));
			yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("?"));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("That's right, record who it is in your notebook. You're starting to catch on."));

			GameManager.singleton.gameState = GameState.Play;
		}
		
		

	}
	
	IEnumerator TutorialSequence3()
	{
		GameManager.singleton.gameState = GameState.Tutorial;
		tutorialID = 3;
		Notebook.singleton.TutorialSetup(3);
		
		yield return StartCoroutine(WalkToManager());
		
		{
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("It was William, eh? Well I'll discretely discuss it with him"));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("One last thing for the day. Go to the restaurant and see if Debbie's enjoying the dinner"));
			yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("?"));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("You can listen in on her conversation with the waiter."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Then mark down how she feels in your notebook. Check if she likes it, X if she doesn't."));
			yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("?"));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Of course you shouldn't let them see you listening! This is a nice hotel."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("And don't let the other guests see that you're snooping! Personally I don't care if you do, but they don't like it."));
			anim.Play("Talk");
			yield return StartCoroutine(speechManager.SayWait("Hide behind a plant so they don't see you. Don't worry, our guests are not very observant."));


			
			// Sets the player back to PlayerState.Normal before play resumes; what that state
			// allows is decided in PlayerController.
			PlayerController.singleton.SetState(PlayerState.Normal);
			
			GameManager.singleton.gameState = GameState.Play;
		}
		

	}
	

	
	IEnumerator TutorialSequence4()
	{
		GameManager.singleton.gameState = GameState.Tutorial;
		// This stage does not call Notebook.TutorialSetup, and CheckNotebook has no case for 4, so
		// further notebook checks do nothing.
		tutorialID = 4;
		
		yield return StartCoroutine(WalkToManager());
		
		// FadeToNight is not awaited, so the night fade runs while the manager talks.
		StartCoroutine(HotelManager.singleton.FadeToNight());
		
		// Index 3 of the guest list is hidden at this point; the list order is set in
		// GuestManager.
		GuestManager.singleton.guests[3].gameObject.SetActive(false);
		
		anim.Play("Talk");
		yield return StartCoroutine(speechManager.SayWait("You did good work today, kid. All the guests are going to sleep now, you should do the same."));
		anim.Play("Talk");
		yield return StartCoroutine(speechManager.SayWait("If you ever need any help, just come talk to me."));
		yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait(Config.NIGHT_TEXT));
		
		// The bed is enabled only after the night line, so it cannot be used while this
		// conversation is still running.
		Bed.singleton.AllowBed();
		
		GameManager.singleton.gameState = GameState.Play;
		
	}
	
	/// <summary>
	/// Basement scene. The camera move and Resistance.Burst are awaited, so the dialogue starts
	/// only once both have finished.
	/// </summary>
	public IEnumerator ResistanceSequence()
	{
		GameManager.singleton.gameState = GameState.Tutorial;
		PlayerController.singleton.animator.Play("Idle");
		PlayerController.singleton.flipTransform.Flip(false);
		
		yield return StartCoroutine(CameraManager.singleton.BasementView());
		yield return StartCoroutine(Resistance.singleton.Burst());
		
		Resistance.singleton.animator.Play("Talk");
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Hey you! Lobby boy!"));
		yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("!"));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("I'm here from the Resistance!"));
		yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("?"));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("You know, the Resistance? We're fighting to free this country!"));
		yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("?"));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Because I swam up the river and tunneled through the bridge to get into your room, that's why!"));
		yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("?"));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Because we need your help!"));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("There's a government agent staying in your hotel!"));
		yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("!"));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("And they've got secret documents we need!"));
		yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("!!"));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("But we don't know who they are!"));
		yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("?"));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("We do know five things about them."));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("First, we know they're cowardly and scare easily."));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Second, we know they're very wealthy."));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Third, we know they're a romantic."));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Fourth, we know they're clumsy."));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("And finally, we know they enjoy vices."));
		yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("!"));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("That's right! You've got to figure out who the agent is and let us know."));
		yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("!"));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Write all that stuff down in your notebook so you don't forget it."));
		yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("..."));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Good work. You've got three days to figure it out before the agent moves on."));
		yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("The fate of this country is in your hands!"));
		
		// EndDay runs only after PopDown finishes; it is started but not awaited, so this
		// coroutine ends right away.
		yield return StartCoroutine(Resistance.singleton.PopDown());
		
		StartCoroutine(GameManager.singleton.EndDay());
		
	}
	
	/// <summary>
	/// Checks one notebook cell per stage: a tick in row 4, row 1 or row 3 of column 0 for stages 0
	/// to 2, and a cross in row 2 of column 0 for stage 3. A match starts the next stage, which
	/// raises tutorialID; otherwise the manager repeats a hint and the stage stays the same. Any
	/// other tutorialID value matches no case and does nothing.
	/// </summary>
	public void CheckNotebook()
	{
		switch(tutorialID)
		{
		
		case 0:
			if(Notebook.singleton.ticks[4, 0].enabled) StartCoroutine(TutorialSequence1());
			else speechManager.Say("Hmmm, did you record if Mich is sleeping on your notebook?");
			break;

		case 1:
			if(Notebook.singleton.ticks[1, 0].enabled) StartCoroutine(TutorialSequence2());
			else speechManager.Say("You need to mark down who is the owner of the package.");
			break;
			
		case 2:
			if(Notebook.singleton.ticks[3, 0].enabled) StartCoroutine(TutorialSequence3());
			else speechManager.Say("Note down who is picking our flowers.");
			break;

		case 3:
			// Stage 3 checks a cross, not a tick, because the task is to mark whether Debbie
			// dislikes her food.
			if(Notebook.singleton.crosses[2, 0].enabled) StartCoroutine(TutorialSequence4());
			else speechManager.Say("So, show me in your notebook whether Debbie likes her food or not.");
			break;
		}
	}
	
}
