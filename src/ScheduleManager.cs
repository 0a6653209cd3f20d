using UnityEngine;
using System.Collections.Generic;

using SimpleJSON;

public class ScheduleManager : MonoBehaviour {

	//Singleton which can be accessed by other scripts. 
	public static ScheduleManager singleton;

	//The list containing a list of schedules for each guest.
	[HideInInspector]
	public List<GuestSchedule> guestSchedules = new List<GuestSchedule>();

	/// <summary>
	/// One entry per guest is added in Awake, so guestSchedules[guestID] lines up with the guest id
	/// before Start fills it.
	/// </summary>
	private void Awake() {
		//Assigning singleton object and initialize arrays.
		singleton = this;

		//Initialize each guest's schedule list.
		for (int i = 0; i < Config.GUEST_NUMBER; i++) {
			guestSchedules.Add(new GuestSchedule(i));
		}
	}

	private void Start() {

		//Get the JSON file as a TextAsset.
		TextAsset textAsset = Resources.Load("Schedule") as TextAsset;
		//Parse it into a JSONNode.
		JSONNode json = JSON.Parse(textAsset.text);

		//First level: iterate through all the guests' schedules.
		for (int guestID = 0; guestID < Config.GUEST_NUMBER; guestID++) {

			//Guest level: get the day node in the JSON.
			JSONNode guestNode = json["Day" + GameManager.singleton.dayID]["Guest" + guestID];

			//Guest level: iterate to extract the schedules.
			for (int schedID = 0; schedID < guestNode.Count; schedID++) {

				//Sched level: extract an individual schedule.
				JSONNode schedule = guestNode[schedID];

				//Switch on type to create the appropriate constructor.
				LocationType type = (LocationType)schedule["LocationType"].AsInt;
				switch (type) {

					case LocationType.Room:
						guestSchedules[guestID].schedules.Add(
							new Schedule(
								guestID,
								schedule["Duration"].AsFloat,
								type,
								schedule["LocationID"].AsInt,
								(string)schedule["Animation"]
							)
						);
						break;

					case LocationType.Area:
						guestSchedules[guestID].schedules.Add(
							new Schedule(
								guestID,
								schedule["Duration"].AsFloat,
								type,
								schedule["LocationID"].AsInt,
								(string)schedule["Animation"]
							)
						);
						break;

					// IsConvoLeft is passed as an int. The constructor maps only 0 and 1.
					case LocationType.Convo:
						guestSchedules[guestID].schedules.Add(
							new Schedule(
								guestID,
								schedule["Duration"].AsFloat,
								type,
								schedule["LocationID"].AsInt,
								schedule["IsConvoLeft"].AsInt,
								schedule["ConvoID"].AsInt
							)
						);
						break;

					case LocationType.Staff:
						guestSchedules[guestID].schedules.Add(
							new Schedule(
								guestID,
								schedule["Duration"].AsFloat,
								type,
								schedule["LocationID"].AsInt,
								schedule["ConvoID"].AsInt
							)
						);
						break;

					case LocationType.Drop:
						guestSchedules[guestID].schedules.Add(
							new Schedule(
								guestID,
								schedule["Duration"].AsFloat,
								type,
								schedule["LocationID"].AsInt,
								(string)schedule["Animation"],
								schedule["ItemID"].AsInt
							)
						);
						break;

					case LocationType.Loiter:
						guestSchedules[guestID].schedules.Add(
							new Schedule(
								guestID,
								schedule["Duration"].AsFloat,
								type,
								schedule["LocationID"].AsInt
							)
						);
						break;
				}
			}
		}
	}

	//Can be called by Guest when a schedule has ended. 
	public void GetNextSchedule(int guestID) {
		//The guest with guestID wants to know its next schedule.
		guestSchedules[guestID].DeliverNextSchedule();
	}
}

/// <summary>
/// Holds one guest's schedules, handed out in list order through scheduleCounter.
/// </summary>
public class GuestSchedule {

	public List<Schedule> schedules;
	public int guestID;
	public int scheduleCounter;

	public GuestSchedule(int gID) {
		this.schedules = new List<Schedule>();
		this.guestID = gID;
		this.scheduleCounter = 0;
	}

	public void DeliverNextSchedule() {
		// Once every schedule has been delivered, the counter stays at Count. Each later call
		// hands out a new Sleep schedule in the guest's room.
		if (scheduleCounter == this.schedules.Count) {
			GuestManager.singleton.guests[this.guestID].NewSchedule(
				new Schedule(this.guestID, LocationType.Sleep, GuestManager.singleton.guests[this.guestID].roomID));
		} else {
			GuestManager.singleton.guests[this.guestID].NewSchedule(
				this.schedules [this.scheduleCounter]);
			scheduleCounter++;
		}
	}
}

//Several constructors to account for types of schedule.
public class Schedule {

	public int guestID;
	public float duration;
	public int locationID;
	public bool isConvoLeft;
	public LocationType locationType;
	public string animationString;
	public int convoID;
	public int itemID;

	//Basic schedule: Loiter.
	public Schedule(int gID, float d, LocationType lType, int lID) {
		this.guestID = gID;
		this.duration = d;
		this.locationType = lType;
		this.locationID = lID;
	}

	//This overload is for Area or room, with an animation.
	public Schedule(int gID, float d, LocationType lType, int lID, string aS) {
		this.guestID = gID;
		this.duration = d;
		this.locationType = lType;
		this.locationID = lID;
		this.animationString = aS;
	}

	public Schedule(int gID, float d, LocationType lType, int lID, int iCL, int cID) {
		this.guestID = gID;
		this.duration = d;
		this.locationType = lType;
		this.locationID = lID;
		// Any value other than 0 or 1 leaves isConvoLeft at its default, false.
		if (iCL == 0) {
			this.isConvoLeft = false;
		} else if (iCL == 1) {
			this.isConvoLeft = true;
		}
		this.convoID = cID;
	}

	public Schedule(int gID, float d, LocationType lType, int lID, int cID) {
		this.guestID = gID;
		this.duration = d;
		this.locationType = lType;
		this.locationID = lID;
		this.convoID = cID;
	}

	public Schedule(int gID, float d, LocationType lType, int lID, string aS, int iID) {
		this.guestID = gID;
		this.duration = d;
		this.locationType = lType;
		this.locationID = lID;
		this.animationString = aS;
		this.itemID = iID;
	}

	/// <summary>
	/// Used for Sleep. The duration keeps its default of 0.
	/// </summary>
	public Schedule(int gID, LocationType lType, int lID) {
		this.guestID = gID;
		this.locationType = lType;
		this.locationID = lID;
	}
}
