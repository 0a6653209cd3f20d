/*
 * Interactable carrying an itemID; it caches its parent transform in Awake.
 */
using UnityEngine;

public class Item : Interactable
{
	public int itemID;

	protected override void Awake()
	{
		base.Awake ();
		interactableType = InteractableType.Item;

		thisTransformParent = thisTransform.parent;
	}
}
