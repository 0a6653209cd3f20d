/*
 * Interactable whose use runs the player's Scope coroutine on this Map's own component.
 */
using UnityEngine;

public class Map : Interactable
{
	protected override void Awake()
	{
		base.Awake();

		interactableType = InteractableType.Map;
		
		thisTransformParent = thisTransform.parent;
	}

	public override void StartInteraction ()
	{
		ShowIcon(false);
		StartCoroutine(PlayerController.singleton.Scope());
	}
}
