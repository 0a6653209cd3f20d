/*
 * Base for things the player can use. A 2D trigger adds it to the player's interactable list when
 * an object tagged Boy enters, and removes it, hiding its icons, when Boy leaves.
 */
using UnityEngine;

public class Interactable : MonoBehaviour{

	[HideInInspector]
	public InteractableType interactableType;

	[HideInInspector]
	public Transform thisTransform;
	
	[HideInInspector]
	public Transform thisTransformParent;

	protected GameObject icons;

	protected virtual void Awake()
	{
		thisTransform = transform;

		// Needs a child named Icons; without it Find returns null and this line throws.
		icons = thisTransform.Find("Icons").gameObject;
	}
	
	protected virtual void OnTriggerEnter2D(Collider2D col)
	{
		if(col.CompareTag("Boy"))
		{
			PlayerController.singleton.ChangeInteractableList(this, true);
		}
	}
	
	protected virtual void OnTriggerExit2D(Collider2D col)
	{
		if(col.CompareTag("Boy"))
		{
			PlayerController.singleton.ChangeInteractableList(this, false);
			ShowIcon(false);
		}
	}

	public void ShowIcon(bool toShowIcon)
	{
		icons.SetActive(toShowIcon);
	}

	public virtual void StartInteraction()
	{
		ShowIcon(false);
	}

	public virtual void EndInteraction()
	{
		PlayerController.singleton.ChangeInteractableList(this, false);

		//let player know this is still here
		PlayerController.singleton.ChangeInteractableList(this, true);
	}
}
