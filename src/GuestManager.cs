/*
 * Keeps the last-awoken instance in a static field, along with the guests array that Door indexes
 * by a schedule's guestID.
 */
using UnityEngine;

public class GuestManager : MonoBehaviour
{
	#region Variables (Static)
	public static GuestManager singleton;
	#endregion

	#region Variables (Public)
	// The guests, in guestID order.
	public Guest[] guests = new Guest[Config.GUEST_NUMBER];
	#endregion

	#region Methods (Unity)
	private void Awake ()
	{
		// Singleton.
		singleton = this;
	}
	#endregion
}
