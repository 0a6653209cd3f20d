using System.Collections;
using UnityEngine;

public class Area : MonoBehaviour
{
	#region Variables (Public)
	public int locationID;
	#endregion

	#region Variables (Hidden)
	[HideInInspector] public Transform thisTransform;
	#endregion

	#region Variables (Private)
	private int behaviorID;
	private string animationString;
	#endregion

	#region Methods (Unity)
	private void Awake ()
	{
		// Initialise the references.
		thisTransform = GetComponent<Transform> ();
	}
	
	private void Start ()
	{
		// Add this area to the master dictionary.
		HotelManager.singleton.locations.Add (locationID, new Location (this));
	}
	#endregion

	#region Methods (Public)
	public IEnumerator AreaTrigger (Schedule schedule)
	{
		// Play an animation.
		GuestManager.singleton.guests [schedule.guestID].animator.Play (schedule.animationString);

		// Only if it's the first day, do we stop here.
		if (GameManager.singleton.dayID != 0) {
			// Wait for a certain duration.
			yield return new WaitForSeconds (schedule.duration);
			GuestManager.singleton.guests [schedule.guestID].GetNextSchedule ();
		}
	}

	public IEnumerator LoiterTrigger (Schedule schedule)
	{
		// Play an animation.
		GuestManager.singleton.guests [schedule.guestID].animator.Play ("Idle");
		
		// Only if it's the first day, do we stop here.
		if (GameManager.singleton.dayID != 0) {
			// Wait for a certain duration.
			yield return new WaitForSeconds (schedule.duration);
			GuestManager.singleton.guests [schedule.guestID].GetNextSchedule ();
		}
	}
	#endregion
}
