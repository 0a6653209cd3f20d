using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Door : Interactable
{
	#region Variables (Public)
	public int locationID;
	#endregion

	#region Variables (Private)
	private Material hotelMaterial;
	private List<Guest> guestsInside = new List<Guest> ();
	private bool isPeeking;
	#endregion

	#region Methods (Unity)
	protected override void Awake ()
	{
		base.Awake ();

		// Initialise the variables.
		interactableType = InteractableType.Door;
		isPeeking = false;
	}

	private void Start ()
	{
		// Add this room to the master dictionary.
		HotelManager.singleton.locations.Add (locationID, new Location (this));
		hotelMaterial = HotelManager.singleton.GetComponent<Renderer> ().sharedMaterial;
	}
	#endregion

	#region Methods (Public)
	public IEnumerator RoomTrigger (Schedule schedule)
	{
		// Go in and play an animation.
		Guest guest = GuestManager.singleton.guests [schedule.guestID];
		EnterRoom (guest);
		guest.animator.Play (schedule.animationString);

		// Only if it's the first day, do we stop here.
		if (GameManager.singleton.dayID != 0) {
			// Wait for a certain duration, then come out.
			yield return new WaitForSeconds (schedule.duration);
			guestsInside.Remove (guest);
			guest.roomSounds.canListen = false;
			guest.GetNextSchedule ();
		}
	}

	public void EnterRoom (Guest guest)
	{
		guestsInside.Add (guest);
		guest.thisTransform.position = thisTransform.position + Config.ROOM_OFFSET;
		guest.roomSounds.canListen = isPeeking;
	}

	public override void StartInteraction ()
	{
		// The boy peeks into the room.
		ShowIcon (false);
		isPeeking = true;
		StartCoroutine (Peek ());
	}

	public override void EndInteraction ()
	{
		// Close the cut-out and stop listening.
		isPeeking = false;
		hotelMaterial.SetFloat ("_isCutoffOn", 0f);
		hotelMaterial.SetFloat ("_CircleRadius", 0f);
		SetListening (false);
		base.EndInteraction ();
	}
	#endregion

	#region Methods (Private)
	private IEnumerator Peek ()
	{
		// Cut a circle out of the hotel at the door, hear the guests inside, muffle the music.
		hotelMaterial.SetFloat ("_isCutoffOn", 1f);
		hotelMaterial.SetVector ("_CircleCentre", thisTransform.position);
		SetListening (true);

		// Open the circle up.
		float r = 0f;
		while (isPeeking && r < 1f) {
			hotelMaterial.SetFloat ("_CircleRadius", Config.CUTOUT_RADIUS_MIN + Config.CUTOUT_RADIUS_RANGE * r);
			yield return null;
			r += Time.deltaTime / 0.8f;
		}
		if (isPeeking) {
			hotelMaterial.SetFloat ("_CircleRadius", Config.CUTOUT_RADIUS_MIN + Config.CUTOUT_RADIUS_RANGE);
		}
	}

	private void SetListening (bool toListen)
	{
		foreach (Guest guest in guestsInside) {
			guest.roomSounds.canListen = toListen;
		}
		MusicManager.singleton.TriggerMuffle (toListen);
	}
	#endregion
}
