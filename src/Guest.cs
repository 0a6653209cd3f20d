/*
 * Moves one hotel guest through its schedules. A schedule given to NewSchedule starts
 * GoToSchedule, which first rides the elevator when the target floor differs, then walks to a spot
 * and hands the schedule to the location's door, area, convo, staff or drop object. currentFloor
 * is the state kept between rides. Door.RoomTrigger calls GetNextSchedule after a timed stay,
 * which closes the loop; a Sleep schedule reports to GameManager instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Guest : Interactable
{
	#region Variables (Public)
	public int guestID;
	public int roomID;
	#endregion

	#region Variables (Hidden)
	[HideInInspector] public SpeechManager speechManager;
	[HideInInspector] public Animator animator;
	[HideInInspector] public RoomSounds roomSounds;
	#endregion

	#region Variables (Private)
	private const float STAFF_DISTANCE = 100f;
	private Transform personTransform;
	private int currentFloor;
	private List<string> itemResponses = new List<string> ();
	#endregion

	#region Methods (Unity)
	protected override void Awake ()
	{
		base.Awake ();

		// Initialise the variables.
		interactableType = InteractableType.Guest;
		// The guest starts on the floor of its own room, so the first ride is measured from there.
		currentFloor = roomID.GetFloor ();
		itemResponses.GetItemResponses (guestID);

		// Initialise the references.
		personTransform = thisTransform.Find ("Person");
		animator = personTransform.GetComponent<Animator> ();
		roomSounds = personTransform.GetComponent<RoomSounds> ();
		speechManager = personTransform.Find ("SpeechBubble").GetComponent<SpeechManager> ();
	}
	#endregion

	#region Methods (Public)
	public IEnumerator BeginDay ()
	{
		// Wake up, then ask for the first schedule.
		yield return null;
		GetNextSchedule ();
	}

	public void GetNextSchedule ()
	{
		ScheduleManager.singleton.GetNextSchedule (guestID);
	}

	public void NewSchedule (Schedule schedule)
	{
		StartCoroutine (GoToSchedule (schedule));
	}

	public void ShowItem (Item item)
	{
		// item.itemID indexes the list built in Awake, so every item ID must be below its count or
		// the lookup throws.
		speechManager.Say (itemResponses [item.itemID]);
	}
	#endregion

	#region Methods (Private)
	private IEnumerator GoToSchedule (Schedule schedule)
	{
		// Each Door's Start fills locations under its locationID; an ID with no entry throws
		// KeyNotFoundException.
		Location location = HotelManager.singleton.locations [schedule.locationID];

		// Take the elevator to another floor.
		if (location.locationFloor != currentFloor) {
			// The location keyed by the current floor number is where the guest walks to board,
			// and each step waits for the one before it.
			yield return StartCoroutine (WalkTo (HotelManager.singleton.locations [currentFloor].locationTransform.position.x));
			yield return StartCoroutine (HotelManager.singleton.WaitForElevator (currentFloor));
			yield return StartCoroutine (HotelManager.singleton.ElevatorMovement (currentFloor, location.locationFloor, this));
			currentFloor = location.locationFloor;
			// This is not waited on, so the guest starts walking while the exit runs.
			StartCoroutine (HotelManager.singleton.ExitElevator (currentFloor));
		}

		// Walk to the spot: a side of a conversation, before a staff member, somewhere about a loiter area.
		float x;
		if (schedule.locationType == LocationType.Convo) {
			x = (schedule.isConvoLeft ? location.locationLeftTransform : location.locationRightTransform).position.x;
		} else {
			x = location.locationTransform.position.x;
		}
		if (schedule.locationType == LocationType.Staff) {
			// Staff visits stop STAFF_DISTANCE short on the left, so a staff location at x 500
			// gives 400. Flip(false) later gives the facing used when walking right, toward the
			// staff member.
			x -= STAFF_DISTANCE;
		} else if (schedule.locationType == LocationType.Loiter) {
			x += Random.Range (-Config.CORRIDOR_RANDOM_X, Config.CORRIDOR_RANDOM_X);
		}
		yield return StartCoroutine (WalkTo (x));

		// Start the schedule.
		switch (schedule.locationType) {
		case LocationType.Room:
			StartCoroutine (location.door.RoomTrigger (schedule));
			break;
		case LocationType.Area:
			StartCoroutine (location.area.AreaTrigger (schedule));
			break;
		case LocationType.Loiter:
			StartCoroutine (location.area.LoiterTrigger (schedule));
			break;
		case LocationType.Convo:
			personTransform.Flip (!schedule.isConvoLeft);
			animator.Play ("Talk");
			location.convo.ConvoTrigger (schedule);
			break;
		case LocationType.Staff:
			personTransform.Flip (false);
			animator.Play ("Talk");
			StartCoroutine (location.staff.StaffTrigger (schedule));
			break;
		case LocationType.Drop:
			StartCoroutine (location.drop.DropTrigger (schedule));
			break;
		// Sleep puts the guest in the room without RoomTrigger's timer, so no next schedule is
		// requested. Elevator schedules match no case and leave the guest standing idle.
		case LocationType.Sleep:
			location.door.EnterRoom (this);
			animator.Play ("Sleep");
			GameManager.singleton.DoneSchedule (guestID);
			break;
		}
	}

	private IEnumerator WalkTo (float x)
	{
		// Walk along the corridor, facing the way.
		Vector3 destination = new Vector3 (x, thisTransform.position.y, thisTransform.position.z);
		personTransform.Flip (x < thisTransform.position.x);
		animator.Play ("Walk");
		// MoveTowards lands exactly on the target once it is within one frame's step, so the
		// equality test ends the loop.
		while (thisTransform.position != destination) {
			thisTransform.position = Vector3.MoveTowards (thisTransform.position, destination, Config.GUEST_WALK_SPEED * Time.deltaTime);
			yield return null;
		}
		animator.Play ("Idle");
	}
	#endregion
}
