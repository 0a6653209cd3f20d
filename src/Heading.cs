/*
 * Caches its renderer in Awake and keeps the last-awoken instance in a static field, so other code
 * can call OffHeading to hide that renderer.
 */
using UnityEngine;

public class Heading : MonoBehaviour
{
	#region Variables (Static)
	public static Heading singleton;
	#endregion

	#region Variables (Private)
	private Renderer thisRenderer;
	#endregion

	#region Methods (Unity)
	private void Awake ()
	{
		// Singleton.
		singleton = this;

		// Initialise the references.
		thisRenderer = GetComponent<Renderer> ();
	}
	#endregion

	#region Methods (Public)
	public void OffHeading ()
	{
		thisRenderer.enabled = false;
	}
	#endregion
}
