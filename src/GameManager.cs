/*
 * Runs the flow of one day's scene. Start fades the hotel to day and moves the camera to the
 * player. It announces the day except on day 0, starts every guest's day and switches to Play,
 * adding the tutorial on day 0. DoneSchedule begins the night when the first guest finishes and
 * enables the bed once all guests are done. EndDay saves progress and loads the next day's scene,
 * or on day 3 starts the accusation.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
	public static GameManager singleton;
	[HideInInspector]
	public GameState gameState;
	
	public int dayID;
	private bool isNight;
	public GameObject scaryMask;
	/// <summary>
	/// Holds one flag per guest, indexed by guestID, which must lie in [0, Config.GUEST_NUMBER).
	/// </summary>
	private bool[] isGuestDone = new bool[Config.GUEST_NUMBER];

	void Awake()
	{
		singleton = this;
		isNight = false;
		gameState = GameState.Intro;
	}

	void Start()
	{
		if(dayID == 3)
		{
			scaryMask.SetActive(true);
		}
		StartCoroutine(FadeOut());
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{	
			// Resets the time scale before leaving, so the title scene does not start with a
			// changed scale.
			Time.timeScale = 1f;
			Application.LoadLevel("TitleScene");
		}
	}
	
	IEnumerator FadeOut()
	{
		yield return StartCoroutine(HotelManager.singleton.FadeToDay());
		yield return StartCoroutine(CameraManager.singleton.BoyView());
		Heading.singleton.OffHeading();
		if(dayID != 0)
		{
			yield return StartCoroutine(Resistance.singleton.AnnounceDay());
		}
		foreach(Guest guest in GuestManager.singleton.guests)
		{
			// Guests start without being awaited, so their days run side by side.
			StartCoroutine(guest.BeginDay());
		}
		gameState = GameState.Play;

		if(dayID == 0)
		{
			StartCoroutine(TutorialManager.singleton.TutorialSequence());
		}
	}

	public void DoneSchedule(int guestID)
	{
		// The night fade starts only once, on the first guest that finishes.
		if(!isNight)
		{
			isNight = true;
			StartCoroutine(HotelManager.singleton.FadeToNight());
		}

		isGuestDone[guestID] = true;

		// Any unfinished guest causes an early return, so only a call made after all flags are set
		// reaches the bed. Every later call repeats the speech and AllowBed.
		for(int a = 0; a < isGuestDone.Length; a++)
		{
			if(!isGuestDone[a])
			{
				return;
			}
		}

		PlayerController.singleton.speechManager.Say(Config.NIGHT_TEXT);
		Bed.singleton.AllowBed();
	}

	public IEnumerator EndDay()
	{
		gameState = GameState.End;
		if(dayID == 3)
		{
			PlayerPrefs.SetInt("DayFinished", dayID);
			Notebook.singleton.SaveNotebook();
			StartCoroutine(AccusationManager.singleton.StartAccusation());
		}
		else
		{
			if(dayID != 0)
			{
				yield return StartCoroutine(Resistance.singleton.AnnounceEndDay());
			}
			yield return StartCoroutine(CameraManager.singleton.BackgroundView());
			yield return StartCoroutine(HotelManager.singleton.FadeInNightExterior());
			yield return new WaitForSeconds(1f);
			
			// Any dayID other than 0, 1 or 2 loads no scene.
			switch(dayID)
			{
			case 0:
				PlayerPrefs.SetInt("ContinueDay", 1);
				Notebook.singleton.WipeNotebook();
				Application.LoadLevel("Day1Scene");
				break;
			case 1:
				PlayerPrefs.SetInt("ContinueDay", 2);
				Notebook.singleton.SaveNotebook();
				Application.LoadLevel("Day2Scene");
				break;
			case 2:
				PlayerPrefs.SetInt("ContinueDay", 3);
				Notebook.singleton.SaveNotebook();
				Application.LoadLevel("Day3Scene");
				break;
			}

		}
	}
}
