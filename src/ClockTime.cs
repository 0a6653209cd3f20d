/*
 * Turns a clock's two child hands every frame, the long one twelve times faster than the short
 * one, after setting the short hand's starting angle.
 */
using UnityEngine;

public class ClockTime : MonoBehaviour
{
	#region Variables (Private)
	private Transform longPointer;
	private Transform shortPointer;
	#endregion
	
	#region Methods (Unity)
	private void Awake ()
	{
		// Initialise the references.
		Transform thisTransform = this.transform;
		// Find returns null unless the children are named exactly ShortPointer and LongPointer.
		shortPointer = thisTransform.Find ("ShortPointer");
		longPointer = thisTransform.Find ("LongPointer");
		
		// Set the initial state.
		shortPointer.SetEulerAngleZ (160f);
	}
	
	private void Update ()
	{
		// Increment to simulate running time.
		shortPointer.IncrementEulerAngleZ (-Time.deltaTime);
		// The 12:1 ratio matches a real clock's minute and hour hands.
		longPointer.IncrementEulerAngleZ (-Time.deltaTime * 12f);
	}
	#endregion
}
