/*
 * Runs a staff member's two-way talk with a guest and the boy's direct interaction. StaffTrigger
 * marks the member busy, loads the lines for the schedule's convoID and alternates staff and guest
 * lines every SAY_ALTERNATE_WAIT seconds. What each one says depends on a raycast for the boy and
 * on whether he is in cover. While the member is busy, StartInteraction does nothing. Otherwise it
 * says the day's clue, or for staffID 3 a random manager tip or the tutorial notebook check.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Staff : Interactable
{
	#region Enumerations (Private)
	private enum DetectResult
	{
		NoBoy,
		NoCoverBoy,
		CoverBoy
	}
	#endregion
	
	#region Variables (Public)
	public int locationID;
	public int staffID;
	#endregion
	
	#region Variables (Hidden)
	[HideInInspector] public SpeechManager speechManager;
	#endregion
	
	#region Variables (Private)
	private Transform rayOrigin;
	private Animator anim;
	private TextAsset jsonFile;
	private JSONNode mainNode;
	private string staffClue;
	private bool isOccupied;
	private List<string> conversations = new List<string> ();
	private List<string> managerTips = new List<string> ();
	#endregion
	
	#region Methods (Unity)
	protected override void Awake ()
	{
		base.Awake ();
		
		// Initialise the variables.
		interactableType = InteractableType.Staff;
		
		// Initialise the references.
		speechManager = thisTransform.Find ("Person").Find ("SpeechBubble").GetComponent<SpeechManager> ();
		rayOrigin = thisTransform.Find ("RayOrigin");
		anim = thisTransform.Find ("Person").GetComponent<Animator> ();
		jsonFile = Resources.Load ("Staff") as TextAsset;
		mainNode = JSON.Parse (jsonFile.text);
		isOccupied = false;
	}
	
	private void Start ()
	{
		// Add this trigger area to the master location dictionary.
		HotelManager.singleton.locations.Add (locationID, new Location (this));
		// staffID 3 has no per-day clue and answers from managerTips in StartInteraction instead;
		// the clue is read once here, so it follows the day ID at Start.
		if (staffID != 3) {
			staffClue = mainNode ["StaffClue" + staffID] ["Day" + GameManager.singleton.dayID];
		}
		for (int i = 0; i < mainNode ["Manager"].Count; i++) {
			managerTips.Add (mainNode ["Manager"] ["Tip" + i]);
		}
	}
	#endregion
	
	#region Methods (Public)
	public IEnumerator StaffTrigger (Schedule schedule)
	{
		// Stays true until the loop ends, which keeps StartInteraction from talking over the
		// conversation.
		isOccupied = true;
		GetConversations (schedule);
		float duration = schedule.duration;
		int i = 0;
		// With no lines the loop is skipped and the guest moves on at once; otherwise the index
		// wraps, so only the duration check below ends it.
		while (i < conversations.Count) {
			// The staff member is speaking.
			if (i % 2 == 0) {
				anim.Play ("Talk");
				switch (Detect ()) {
				case DetectResult.NoBoy:
					speechManager.Say (Config.GARBAGE_TEXT);
					break;
				case DetectResult.NoCoverBoy:
					speechManager.Say (Config.CONVO_REPRIMAND_0);
					break;
				case DetectResult.CoverBoy:
					speechManager.Say (conversations [i]);
					// This branch only holds even indices, so it is reached for the last line only
					// when the count is odd; the sound marks the final line heard from cover.
					if (i == conversations.Count - 1) {
						if (staffID == 0) {
							AudioManager.singleton.PlayCashRegister ();
						} else if (staffID == 1) {
							AudioManager.singleton.PlayReceptionBell ();
						}
					}
					break;
				}
			// The guest is speaking.
			} else {
				switch (Detect ()) {
				case DetectResult.NoBoy:
					GuestManager.singleton.guests [schedule.guestID].speechManager.Say (Config.GARBAGE_TEXT);
					break;
				case DetectResult.NoCoverBoy:
					GuestManager.singleton.guests [schedule.guestID].speechManager.Say (Config.CONVO_REPRIMAND_1);
					break;
				case DetectResult.CoverBoy:
					GuestManager.singleton.guests [schedule.guestID].speechManager.Say (conversations [i]);
					// The same cue for lists with an even count, whose last line falls to the
					// guest.
					if (i == conversations.Count - 1) {
						if (staffID == 0) {
							AudioManager.singleton.PlayCashRegister ();
						} else if (staffID == 1) {
							AudioManager.singleton.PlayReceptionBell ();
						}
					}
					break;
				}
			}
			
			// Wait to play audio.
			yield return new WaitForSeconds (Config.SAY_ALTERNATE_WAIT);

			// Stop early and mute the audio.
			if (GameManager.singleton.dayID != 0) {
				// On day zero the duration is never reduced, so this loop never ends the talk by
				// itself.
				duration -= Config.SAY_ALTERNATE_WAIT;
				if (duration < 0f) {
					break;
				}
			}
			
			// Increment, wrapping around after the last item on the list.
			i = (i == conversations.Count - 1) ? 0 : i + 1;
		}
		speechManager.MuteSpeech ();
		GuestManager.singleton.guests [schedule.guestID].speechManager.MuteSpeech ();
		
		// End conversation.
		isOccupied = false;
		GuestManager.singleton.guests [schedule.guestID].GetNextSchedule ();
	}
	
	private void GetConversations (Schedule schedule)
	{
		conversations.Clear ();
		JSONNode newNode = mainNode ["Staff" + schedule.convoID];
		for (int i = 0; i < newNode.Count; i++) {
			conversations.Add (newNode [i]);
		}
	}

	public override void StartInteraction ()
	{
		// Don't bother if this is occupied.
		if (isOccupied) {
			return;
		}

		ShowIcon (false);
		anim.Play ("Talk");
		if (staffID == 3) {
			if (GameManager.singleton.dayID == 0) {
				TutorialManager.singleton.CheckNotebook ();
			} else {
				// Random.Range with int bounds excludes the maximum, so any index from 0 to Count
				// − 1 can be picked.
				speechManager.Say (managerTips [Random.Range (0, managerTips.Count)]);
			}
		} else {
			speechManager.Say (staffClue);
			if (staffID == 0) {
				AudioManager.singleton.PlayCashRegister ();
			} else if (staffID == 1) {
				AudioManager.singleton.PlayReceptionBell ();
			}
		}
	}
	#endregion
	
	#region Methods (Private)
	/// <summary>
	/// Casts a ray 800 units to the right from the RayOrigin child against the Boy layer only; a
	/// hit gives CoverBoy or NoCoverBoy depending on the player's state, and no hit gives NoBoy.
	/// </summary>
	private DetectResult Detect ()
	{
		// Detect for the boy colliders.
		if (Physics2D.Raycast (rayOrigin.position, Vector2.right, Config.CONVO_DETECT_LINE, 1 << LayerMask.NameToLayer ("Boy")).collider != null) {
			// The boy is under cutout.
			if (PlayerController.singleton.playerState == PlayerState.Cover) {
				return DetectResult.CoverBoy;
				// The boy is standing out in the open.
			} else {
				return DetectResult.NoCoverBoy;
			}
			
			// No boy detected.
		} else {
			return DetectResult.NoBoy;
		}
	}
	#endregion
}
