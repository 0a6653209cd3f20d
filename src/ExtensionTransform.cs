/*
 * Extension helpers on Transform used by the game scripts. They flip art to face left or right by
 * the sign of its x scale, set or add to the z rotation, set the y position, and run a coroutine
 * that lowers an object onto a floor's corridor.
 */
using System.Collections;
using UnityEngine;

public static class ExtensionTransform
{
	#region Methods (Public)
	public static void Flip (this Transform transform, bool toFaceLeft)
	{
		// The art faces right, so a negative scale faces left.
		Vector3 scale = transform.localScale;
		// Only the sign changes, so the size is kept: a scale of 2 becomes -2 to face left, and
		// calling it twice gives the same result.
		scale.x = toFaceLeft ? -Mathf.Abs (scale.x) : Mathf.Abs (scale.x);
		transform.localScale = scale;
	}

	public static void SetEulerAngleZ (this Transform transform, float z)
	{
		Vector3 euler = transform.eulerAngles;
		euler.z = z;
		transform.eulerAngles = euler;
	}

	public static void IncrementEulerAngleZ (this Transform transform, float increment)
	{
		// The angle goes through SetEulerAngleZ, which keeps the x and y rotations.
		transform.SetEulerAngleZ (transform.eulerAngles.z + increment);
	}

	public static void SetPositionY (this Transform transform, float y)
	{
		Vector3 position = transform.position;
		position.y = y;
		transform.position = position;
	}

	public static IEnumerator DropOnFloor (this Transform transform, int floor)
	{
		// Fall straight down onto the floor's corridor, unless picked up on the way.
		Vector3 landing = new Vector3 (transform.position.x, HotelManager.singleton.corridorY [floor], transform.position.z);
		Transform parent = transform.parent;
		// The fall ends on reaching the corridor or as soon as the parent changes, for instance
		// when the item is picked up mid-fall.
		while (transform.position != landing && transform.parent == parent) {
			transform.position = Vector3.MoveTowards (transform.position, landing, Config.ITEM_DROP_SPEED * Time.deltaTime);
			yield return null;
		}
	}
	#endregion
}
