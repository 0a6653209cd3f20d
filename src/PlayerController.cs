/*
 * Drives the boy from the keyboard. Update moves him and sends the action key to whatever is
 * latest in reach, dispatching by interactable type to items, doors, staff, maps, plants or
 * guests. A coroutine carries him between floors by stairs. The fields playerState, isTakingStairs
 * and carriedItem decide what each key does, and other code reports what is in reach through
 * ChangeInteractableList and ChangeCurrentStairs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	#region Variables (Static)
	/// <summary>
	/// Set in Awake, so it holds the last PlayerController to wake.
	/// </summary>
	public static PlayerController singleton;
	#endregion

	#region Variables (Public)
	public int currentFloor;
	#endregion

	#region Variables (Hidden)
	[HideInInspector] public Transform thisTransform;
	[HideInInspector] public Rigidbody2D thisRigidbody2D;
	[HideInInspector] public Transform flipTransform;
	[HideInInspector] public Animator animator;
	[HideInInspector] public SpeechManager speechManager;
	[HideInInspector] public PlayerState playerState;
	#endregion

	#region Variables (Private)
	/// <summary>
	/// Ordered from oldest to newest, so the last entry is the latest thing to come into reach.
	/// </summary>
	private List<Interactable> interactables = new List<Interactable> ();
	/// <summary>
	/// The interactable that the last action started, which is later ended by Peek, Cover or Scope.
	/// </summary>
	private Interactable currentInteractable;
	private Stair currentStairs;
	private Item carriedItem;
	private Transform carryPoint;
	private bool isTakingStairs;
	#endregion

	#region Methods (Unity)
	/// <summary>
	/// This relies on the children named Flip, SpeechBubble and CarryPoint, and on a Rigidbody2D,
	/// all of which Scenes builds.
	/// </summary>
	private void Awake ()
	{
		// Singleton.
		singleton = this;

		// Initialise the references.
		thisTransform = transform;
		thisRigidbody2D = GetComponent<Rigidbody2D> ();
		flipTransform = thisTransform.Find ("Flip");
		animator = flipTransform.GetComponent<Animator> ();
		speechManager = thisTransform.Find ("SpeechBubble").GetComponent<SpeechManager> ();
		carryPoint = thisTransform.Find ("CarryPoint");

		// Initialise the variables.
		playerState = PlayerState.Normal;
		isTakingStairs = false;
	}

	private void Update ()
	{
		// No control outside play, with the notebook open, or on the stairs.
		if (GameManager.singleton.gameState != GameState.Play || Notebook.singleton.isNotebookOpen || isTakingStairs) {
			return;
		}

		switch (playerState) {
		case PlayerState.Normal:
		case PlayerState.Cover:
			Move ();
			if (Input.GetKeyDown (Config.KEY_ACTION)) {
				Act ();
			}
			break;
		case PlayerState.Peek:
			// Moving or the action key stops the peek.
			if (Input.GetKeyDown (Config.KEY_ACTION) || Input.GetKey (Config.KEY_LEFT) || Input.GetKey (Config.KEY_RIGHT)) {
				SetState (PlayerState.Normal);
				// The state returns to Normal before the door's EndInteraction runs.
				currentInteractable.EndInteraction ();
			}
			break;
		}
	}
	#endregion

	#region Methods (Public)
	public void SetState (PlayerState newState)
	{
		playerState = newState;
		thisRigidbody2D.velocity = Vector2.zero;
		// This zeroes the velocity so that no walk carries over into the new state.
		animator.Play (newState == PlayerState.Cover ? "CoverIdle" : "Idle");
	}

	public void ChangeInteractableList (Interactable interactable, bool toAdd)
	{
		// Keep track of what is in reach, the latest on top.
		interactables.Remove (interactable);
		if (toAdd) {
			interactables.Add (interactable);
		}
		ShowIcons ();
	}

	public void ChangeCurrentStairs (Stair stair, bool toAdd)
	{
		if (toAdd) {
			currentStairs = stair;
		} else if (currentStairs == stair) {
			currentStairs = null;
		}
	}

	public IEnumerator Scope ()
	{
		// Look at the whole hotel until the action key.
		SetState (PlayerState.Scope);
		yield return StartCoroutine (CameraManager.singleton.ScopeView ());
		// The action key ends the view only while the notebook is closed.
		while (!Input.GetKeyDown (Config.KEY_ACTION) || Notebook.singleton.isNotebookOpen) {
			yield return null;
		}
		yield return StartCoroutine (CameraManager.singleton.BoyView ());
		SetState (PlayerState.Normal);
		currentInteractable.EndInteraction ();
	}
	#endregion

	#region Methods (Private)
	private void Move ()
	{
		// Walk left and right, slower under a plant.
		bool isCovered = playerState == PlayerState.Cover;
		float speed = isCovered ? Config.COVER_MOVE_SPEED : Config.PLAYER_MOVE_SPEED;
		string animationPrefix = isCovered ? "Cover" : "";
		if (Input.GetKey (Config.KEY_LEFT)) {
			thisRigidbody2D.velocity = new Vector2 (-speed, 0f);
			flipTransform.Flip (true);
			animator.Play (animationPrefix + "Walk");
		} else if (Input.GetKey (Config.KEY_RIGHT)) {
			thisRigidbody2D.velocity = new Vector2 (speed, 0f);
			flipTransform.Flip (false);
			animator.Play (animationPrefix + "Walk");
		} else {
			thisRigidbody2D.velocity = Vector2.zero;
			animator.Play (animationPrefix + "Idle");
		}

		// Take the stairs up or down.
		if (currentStairs != null) {
			if (Input.GetKeyDown (Config.KEY_UP) && currentStairs.linkedExitUp != null) {
				StartCoroutine (TakeStairs (currentStairs.linkedExitUp, 1));
			} else if (Input.GetKeyDown (Config.KEY_DOWN) && currentStairs.linkedExitDown != null) {
				StartCoroutine (TakeStairs (currentStairs.linkedExitDown, -1));
			}
		}
	}

	/// <summary>
	/// The trip takes 0.6 seconds. The boy jumps to the linked exit at the halfway point, and his
	/// floor changes by +1 or -1, keeping currentFloor in step with corridorY.
	/// </summary>
	private IEnumerator TakeStairs (Transform linkedExit, int floorChange)
	{
		isTakingStairs = true;
		thisRigidbody2D.velocity = Vector2.zero;
		animator.Play (playerState == PlayerState.Cover ? "CoverIdle" : "Idle");

		// Open both doors, go through, and close them behind.
		Stair fromStairs = currentStairs;
		Stair toStairs = linkedExit.GetComponent<Stair> ();
		fromStairs.StairsDoor (false);
		toStairs.StairsDoor (false);
		AudioManager.singleton.PlayStair ();
		yield return new WaitForSeconds (0.3f);
		thisTransform.position = linkedExit.position;
		currentFloor += floorChange;
		yield return new WaitForSeconds (0.3f);
		fromStairs.StairsDoor (true);
		toStairs.StairsDoor (true);
		isTakingStairs = false;
	}

	private void Act ()
	{
		// Under a plant, the only thing to do is to set it down.
		if (playerState == PlayerState.Cover) {
			// Under a plant, the action key only sets the plant down.
			currentInteractable.EndInteraction ();
			return;
		}

		// Carrying an item: show it to a guest, put it down with nothing else in reach, or act as without it.
		Interactable target = GetTarget ();
		if (carriedItem != null) {
			if (target != null && target.interactableType == InteractableType.Guest) {
				((Guest)target).ShowItem (carriedItem);
				return;
			} else if (target == null || target.interactableType == InteractableType.Item) {
				PutDownItem ();
				return;
			}
		}

		if (target == null) {
			return;
		}
		currentInteractable = target;
		switch (target.interactableType) {
		case InteractableType.Item:
			PickUpItem ((Item)target);
			break;
		case InteractableType.Door:
			SetState (PlayerState.Peek);
			target.StartInteraction ();
			break;
		case InteractableType.Staff:
		case InteractableType.Map:
		case InteractableType.Plant:
			target.StartInteraction ();
			break;
		}
	}

	private Interactable GetTarget ()
	{
		// The latest in reach; a guest only when there is an item to show.
		for (int i = interactables.Count - 1; i >= 0; i--) {
			// Inactive objects are skipped, and a guest counts only while an item is carried.
			if (interactables [i].gameObject.activeInHierarchy && (interactables [i].interactableType != InteractableType.Guest || carriedItem != null)) {
				return interactables [i];
			}
		}
		return null;
	}

	private void ShowIcons ()
	{
		Interactable target = GetTarget ();
		foreach (Interactable interactable in interactables) {
			// Only the chosen target shows its icon; all others in reach hide theirs.
			interactable.ShowIcon (interactable == target);
		}
	}

	private void PickUpItem (Item item)
	{
		carriedItem = item;
		item.thisTransform.parent = carryPoint;
		item.thisTransform.localPosition = Vector3.zero;
		// The item leaves the reach list so it is not targeted again. Its icon is hidden
		// afterwards because ShowIcons no longer visits it.
		ChangeInteractableList (item, false);
		item.ShowIcon (false);
	}

	private void PutDownItem ()
	{
		carriedItem.thisTransform.parent = carriedItem.thisTransformParent;
		// The item lands at the boy's x on the corridor of his current floor.
		carriedItem.thisTransform.position = new Vector3 (thisTransform.position.x, HotelManager.singleton.corridorY [currentFloor], 0f);
		carriedItem = null;
		// Icons are refreshed because guests stop being targets once nothing is carried.
		ShowIcons ();
	}
	#endregion
}
