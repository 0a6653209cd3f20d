/*
 * Lets a guest drop an item at this location. DropTrigger plays the schedule's animation, waits
 * its duration, spawns the prefab chosen by itemID at the DropPoint child, and waits until the
 * item has fallen to this location's floor. The guest then moves to its next schedule, except on
 * day zero, where the animation plays again and the guest stays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Drop : MonoBehaviour
{
	#region Variables (Public)
	public int locationID;
	/// <summary>
	/// The schedule's itemID indexes this list, so each item a guest may drop here needs a prefab
	/// at that position.
	/// </summary>
	public List<GameObject> dropPrefabs = new List<GameObject> ();
	#endregion

	#region Variables (Hidden)
	[HideInInspector] public Transform thisTransform;
	#endregion

	#region Variables (Private)
	private Transform dropPoint;
	private int behaviorID;
	private string animationString;
	#endregion

	#region Methods (Unity)
	private void Awake ()
	{
		// Initialise the references.
		thisTransform = GetComponent<Transform> ();
		dropPoint = thisTransform.Find ("DropPoint");
	}
	
	private void Start ()
	{
		// Add this area to the master dictionary.
		HotelManager.singleton.locations.Add (locationID, new Location (this));
	}
	#endregion

	#region Methods (Public)
	public IEnumerator DropTrigger (Schedule schedule)
	{		
		// Play a starting animation.
		GuestManager.singleton.guests [schedule.guestID].animator.Play (schedule.animationString);
		yield return new WaitForSeconds (schedule.duration);
		
		// Drop the item prefab.
		GameObject dropObj = Instantiate (dropPrefabs [schedule.itemID], dropPoint.position, Quaternion.identity) as GameObject;
		yield return StartCoroutine (dropObj.transform.DropOnFloor (locationID.GetFloor ()));
		
		// Play an ending animation.
		if (GameManager.singleton.dayID != 0) {
			GuestManager.singleton.guests [schedule.guestID].GetNextSchedule ();
		} else {
			GuestManager.singleton.guests [schedule.guestID].animator.Play (schedule.animationString);
		}
	}
	#endregion
}
