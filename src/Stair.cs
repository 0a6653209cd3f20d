/*
 * When Boy enters its 2D trigger, a staircase becomes the player's current stairs and shows its
 * icons; leaving undoes both. Arrows for a missing linked exit are hidden in Awake.
 */
using UnityEngine;

public class Stair : MonoBehaviour
{
	public Transform linkedExitUp;
	public Transform linkedExitDown;

	[HideInInspector]
	public Transform thisTransform;

	private Renderer thisRenderer;
	private Renderer nightRenderer;
	private GameObject icons;

	void Awake()
	{
		thisTransform = GetComponent<Transform>();
		thisRenderer = GetComponent<Renderer>();

		// Requires children Night and Icons, with Up and Down under Icons; a missing one makes
		// Awake throw.
		nightRenderer = thisTransform.Find("Night").GetComponent<Renderer>();

		icons = transform.Find("Icons").gameObject;

		if(linkedExitUp == null)
		{
			icons.transform.Find("Up").GetComponent<Renderer>().enabled = false;
		}
		
		if(linkedExitDown == null)
		{
			icons.transform.Find("Down").GetComponent<Renderer>().enabled = false;
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.CompareTag("Boy"))
		{
			PlayerController.singleton.ChangeCurrentStairs(this, true);
			ShowIcon(true);
		}
	}
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.CompareTag("Boy"))
		{
			PlayerController.singleton.ChangeCurrentStairs(this, false);
			ShowIcon(false);
		}
	}

	public void ShowIcon(bool toShowIcon)
	{
		icons.SetActive(toShowIcon);
	}

	/// <summary>
	/// True shows both the stair renderer and its night layer; false hides both.
	/// </summary>
	public void StairsDoor(bool toClose)
	{
		thisRenderer.enabled = toClose;
		nightRenderer.enabled = toClose;
	}
}
