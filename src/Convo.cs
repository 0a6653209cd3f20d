using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Convo : MonoBehaviour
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
	#endregion

	#region Variables (Hidden)
	[HideInInspector] public Transform leftTransform;
	[HideInInspector] public Transform rightTransform;
	#endregion

	#region Variables (Private)
	private Transform thisTransform;
	private Transform rayOrigin;
	private Schedule scheduleLeft;
	private Schedule scheduleRight;
	private TextAsset jsonFile;
	private JSONNode mainNode;
	private List<string> conversations = new List<string> ();
	#endregion

	#region Methods (Unity)
	private void Awake ()
	{
		// Initialise the references.
		thisTransform = GetComponent<Transform> ();
		leftTransform = thisTransform.Find ("Left");
		rightTransform = thisTransform.Find ("Right");
		rayOrigin = thisTransform.Find ("RayOrigin");
		jsonFile = Resources.Load ("Convo") as TextAsset;
		mainNode = JSON.Parse (jsonFile.text);
	}
	
	private void Start ()
	{
		// Add this area to the master dictionary.
		HotelManager.singleton.locations.Add (locationID, new Location (this));
	}
	#endregion

	#region Methods (Public)
	public void ConvoTrigger (Schedule schedule)
	{
		// Register the guest and whether they're standing on the left or right.
		if (schedule.isConvoLeft) {
			scheduleLeft = schedule;
		} else {
			scheduleRight = schedule;
		}
		
		// Begin the conversation if both characters are ready.
		if (scheduleLeft != null && scheduleRight != null) {
			StartCoroutine (Conversation ());
		}
	}
	#endregion

	#region Methods (Private)
	private IEnumerator Conversation ()
	{
		GetConversations ();
		float duration = scheduleLeft.duration;
		int i = 0;
		while (i < conversations.Count) {
			// The left guest is speaking first.
			if (i % 2 == 0) {
				switch (Detect ()) {
				case DetectResult.NoBoy:
					GuestManager.singleton.guests [scheduleLeft.guestID].speechManager.Say (Config.GARBAGE_TEXT);
					break;
				case DetectResult.NoCoverBoy:
					GuestManager.singleton.guests [scheduleLeft.guestID].speechManager.Say (Config.CONVO_REPRIMAND_0);
					break;
				case DetectResult.CoverBoy:
					GuestManager.singleton.guests [scheduleLeft.guestID].speechManager.Say (conversations [i]);
					break;
				}
			// The right guest is speaking.
			} else {
				switch (Detect ()) {
				case DetectResult.NoBoy:
					GuestManager.singleton.guests [scheduleRight.guestID].speechManager.Say (Config.GARBAGE_TEXT);
					break;
				case DetectResult.NoCoverBoy:
					GuestManager.singleton.guests [scheduleRight.guestID].speechManager.Say (Config.CONVO_REPRIMAND_1);
					break;
				case DetectResult.CoverBoy:
					GuestManager.singleton.guests [scheduleRight.guestID].speechManager.Say (conversations [i]);
					break;
				}
			}
			
			// Wait to play audio.
			yield return new WaitForSeconds (Config.SAY_ALTERNATE_WAIT);
			
			// Stop early once the duration runs out.
			if (GameManager.singleton.dayID != 0) {
				duration -= Config.SAY_ALTERNATE_WAIT;
			}
			if (duration < 0f) {
				break;
			}
			
			// Increment, wrapping around after the last item on the list.
			i = (i == conversations.Count - 1) ? 0 : i + 1;
		}
		
		// End conversation.
		GuestManager.singleton.guests [scheduleLeft.guestID].GetNextSchedule ();
		GuestManager.singleton.guests [scheduleRight.guestID].GetNextSchedule ();
		scheduleLeft = null;
		scheduleRight = null;
	}

	private void GetConversations ()
	{
		conversations.Clear ();
		JSONNode newNode = mainNode ["Convo" + scheduleLeft.convoID];
		for (int i = 0; i < newNode.Count; i++) {
			conversations.Add (newNode [i]);
		}
	}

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
