/*
 * Drives an elevator's door sprite and floor pointer. The door coroutines toggle the sprite
 * renderer, play the matching sound and wait 0.4 s. ArriveFloor and SwitchFloor rotate the Hand
 * child from its last angle to the floor's angle in Config, and differ only in duration.
 */
using System.Collections;
using UnityEngine;

public class Elevator : MonoBehaviour
{
	#region Variables (Public)
	public int locationID;
	#endregion

	#region Variables (Hidden)
	[HideInInspector] public Transform thisTransform;
	#endregion

	#region Variables (Private)
	private Transform handTF;
	private SpriteRenderer sr;
	private Vector3 startEuler;
	private Vector3 endEuler;
	/// <summary>
	/// The last angle written by a sweep, starting at zero; each new sweep begins from it.
	/// </summary>
	private Vector3 currentEuler;
	#endregion

	#region Methods (Unity)
	private void Awake ()
	{
		// Initialise the references.
		thisTransform = GetComponent<Transform> ();
		handTF = thisTransform.Find ("Hand");
		sr = GetComponent<SpriteRenderer> ();
	}
	
	private void Start ()
	{
		// Add this area to the master dictionary.
		HotelManager.singleton.locations.Add (locationID, new Location (this));
	}
	#endregion

	#region Methods (Public)
	public IEnumerator OpenElevatorDoor ()
	{
		sr.enabled = false;
		AudioManager.singleton.PlayElevatorOpen (locationID);
		yield return new WaitForSeconds (0.4f);
	}
	
	public IEnumerator CloseElevatorDoor ()
	{
		sr.enabled = true;
		AudioManager.singleton.PlayElevatorClose (locationID);
		yield return new WaitForSeconds (0.4f);
	}

	public IEnumerator ArriveFloor (int floor)
	{
		// Prepare values.
		startEuler = currentEuler;
		endEuler = Config.ELEVATOR_POINTER_ANGLE [floor];
		float r = 0f;
		
		// Interpolate for the desired time.
		while (r < 1f) {
			// Blends the Euler vectors linearly, e.g. from floor 1 (80°) to floor 3 (−30°) at r =
			// 0.5 gives 25°.
			currentEuler = startEuler * (1f - r) + endEuler * r;
			handTF.eulerAngles = currentEuler;
			yield return null;
			r += Time.deltaTime / Config.ELEVATOR_ARRIVE_TIME;
		}
		// r usually passes 1 on the last frame, so this snaps the hand to the exact target.
		handTF.eulerAngles = endEuler;
	}
	
	public IEnumerator SwitchFloor (int floor)
	{
		// Prepare values.
		startEuler = currentEuler;
		endEuler = Config.ELEVATOR_POINTER_ANGLE [floor];
		float r = 0f;
		
		// Interpolate for the desired time.
		while (r < 1f) {
			currentEuler = startEuler * (1f - r) + endEuler * r;
			handTF.eulerAngles = currentEuler;
			yield return null;
			r += Time.deltaTime / Config.ELEVATOR_TRAVEL_TIME;
		}
		handTF.eulerAngles = endEuler;
	}
	#endregion
}
