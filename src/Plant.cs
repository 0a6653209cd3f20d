using UnityEngine;

public class Plant : Interactable
{
	#region Methods (Unity)
	protected override void Awake ()
	{
		base.Awake ();

		// Initialise the variables.
		interactableType = InteractableType.Plant;
		thisTransformParent = thisTransform.parent;
	}
	#endregion

	#region Methods (Public)
	public override void StartInteraction ()
	{
		// Lift the plant and hide the boy under it; it moves with him.
		ShowIcon (false);
		thisTransform.parent = PlayerController.singleton.thisTransform;
		thisTransform.localPosition = Vector3.up * Config.COVER_LIFT_HEIGHT;
		PlayerController.singleton.SetState (PlayerState.Cover);
		AudioManager.singleton.PlayCoverHide ();
	}

	public override void EndInteraction ()
	{
		// Set it down where the boy stands.
		thisTransform.parent = thisTransformParent;
		thisTransform.position -= Vector3.up * Config.COVER_LIFT_HEIGHT;
		PlayerController.singleton.SetState (PlayerState.Normal);
		AudioManager.singleton.PlayCoverDrop ();
		base.EndInteraction ();
	}
	#endregion
}
