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

		// The day's heading shows as the scene opens.
		thisRenderer = GetComponent<Renderer> ();
		thisRenderer.enabled = true;
	}
	#endregion

	#region Methods (Public)
	public void OffHeading ()
	{
		thisRenderer.enabled = false;
	}
	#endregion
}
