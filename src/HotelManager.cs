/*
 * Acts as the hotel singleton: it runs the shared elevator sequence and the day and night colour
 * fades, and holds the location table. Elevator use is a three-step protocol. WaitForElevator
 * claims isElevatorBusy, ElevatorMovement carries a guest between floors, and ExitElevator
 * releases the flag. A caller that never reaches ExitElevator leaves every later waiter polling.
 * The fades blend renderer colours between white and Config.TRANSPARENT_COLOR, then snap to the
 * final colour. Location wraps one scene object of several kinds and records its type, ID,
 * transform and floor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HotelManager : MonoBehaviour
{
	public static HotelManager singleton;
	public Renderer hotelExteriorRenderer;
	public Renderer hotelExteriorNightRenderer;
	public Renderer backgroundNightRenderer;
	public Renderer frameNightRenderer;
	public Renderer blackForeground;
	private Renderer thisRenderer;
	private bool isElevatorBusy;
	[HideInInspector]
	public bool isNightTime;

	/// <summary>
	/// Elevator lookups read keys 1 to 4 and the requested floors. The Dictionary indexer throws
	/// KeyNotFoundException for any key that is absent.
	/// </summary>
	public Dictionary<int,Location> locations = new Dictionary<int,Location>();
	public Renderer[] stairNightRenderers = new Renderer[2];
	[HideInInspector]
	public float[] corridorY = new float[5];

	void Awake()
	{
		singleton = this;
		
		thisRenderer = GetComponent<Renderer>();
		// Changes to a shared material are not undone automatically, so OnDestroy puts these
		// shader properties back.
		thisRenderer.sharedMaterial.SetFloat("_isCutoffOn", 0f);

		hotelExteriorRenderer.gameObject.SetActive(true);

		isElevatorBusy = false;
		isNightTime = false;

		// Each index 0 to 4 holds one corridor's y value, and the values rise with the index.
		corridorY[4] = 2307f;
		corridorY[3] = 1835f;
		corridorY[2] = 1357f;
		corridorY[1] = 732f;
		corridorY[0] = 330f;
	}

	void OnDestroy()
	{
		thisRenderer.sharedMaterial.SetFloat("_isCutoffOn", 0f);
		thisRenderer.sharedMaterial.SetVector("_CircleCentre", Vector4.zero);
		thisRenderer.sharedMaterial.SetFloat("_CircleRadius", 0f);
	}

	public IEnumerator WaitForElevator (int currentFloor)
	{
		// The check and the claim happen with no yield between them. Coroutines run one at a time
		// on the main thread, so two waiters cannot both get through in the same frame.
		while(isElevatorBusy)
		{
			yield return null;
		}
		
		isElevatorBusy = true;
		
		// The elevators at locations 1 to 3 start without being awaited. The caller resumes when
		// location 4's elevator finishes, and then the door on currentFloor opens.
		for(int x = 1; x <= 3; x++)
		{
			StartCoroutine(locations[x].elevator.ArriveFloor(currentFloor));
		}

		yield return StartCoroutine(locations[4].elevator.ArriveFloor(currentFloor));

		yield return StartCoroutine(locations[currentFloor].elevator.OpenElevatorDoor());
	}

	public IEnumerator ElevatorMovement (int currentFloor, int destinationFloor, Guest guest)
	{
		// Pauses half a second before the doors close.
		yield return new WaitForSeconds(0.5f);
		
		yield return StartCoroutine(locations[currentFloor].elevator.CloseElevatorDoor());
		
		for(int x = 1; x <= 3; x++)
		{
			StartCoroutine(locations[x].elevator.SwitchFloor(destinationFloor));
		}

		yield return StartCoroutine(locations[4].elevator.SwitchFloor(destinationFloor));

		// The guest is moved while the doors are shut, to the destination elevator's position plus
		// Config.ROOM_OFFSET.
		guest.thisTransform.position = locations[destinationFloor].locationTransform.position + Config.ROOM_OFFSET;
		
		yield return StartCoroutine(locations[destinationFloor].elevator.OpenElevatorDoor());
	}

	public IEnumerator ExitElevator(int currentFloor)
	{
		yield return StartCoroutine(locations[currentFloor].elevator.CloseElevatorDoor());
		// The elevator is released only after the doors have closed.
		isElevatorBusy = false;
	}

	public IEnumerator FadeToDay()
	{
		yield return new WaitForSeconds(0.3f);
		// The bird sounds start without being awaited, so they play during the fade.
		StartCoroutine(AudioManager.singleton.PlayBirdMorningSounds());
		float r = 0f;
		while(r<1f)
		{
			// Renderer.material gives each renderer its own material copy, so these colour changes
			// affect only that renderer. At r = 0.5 each colour is halfway between white and
			// transparent.
			backgroundNightRenderer.material.color = Color.Lerp(Color.white, Config.TRANSPARENT_COLOR, r);
			hotelExteriorNightRenderer.material.color = Color.Lerp(Color.white, Config.TRANSPARENT_COLOR, r);
			frameNightRenderer.material.color = Color.Lerp(Color.white, Config.TRANSPARENT_COLOR, r);
			stairNightRenderers[0].material.color = Color.Lerp(Color.white, Config.TRANSPARENT_COLOR, r);
			stairNightRenderers[1].material.color = Color.Lerp(Color.white, Config.TRANSPARENT_COLOR, r);
			yield return null;
			r+=Time.deltaTime/Config.FADE_TIME;
		}
		// The loop ends with r below 1, so the layers are snapped fully transparent here.
		backgroundNightRenderer.material.color = Config.TRANSPARENT_COLOR;
		hotelExteriorNightRenderer.material.color = Config.TRANSPARENT_COLOR;
		frameNightRenderer.material.color = Config.TRANSPARENT_COLOR;
		stairNightRenderers[0].material.color = Config.TRANSPARENT_COLOR;
		stairNightRenderers[1].material.color = Config.TRANSPARENT_COLOR;

		MusicManager.singleton.StartDayMusic();
		
		// The exterior fade is awaited, so FadeToDay finishes only once the exterior is
		// transparent as well.
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(FadeExterior());
	}

	private IEnumerator FadeExterior()
	{
		float r = 0f;
		while(r<1f)
		{
			hotelExteriorRenderer.material.color = Color.Lerp(Color.white, Config.TRANSPARENT_COLOR, r);
			yield return null;
			r+=Time.deltaTime/Config.FADE_TIME;
		}
		hotelExteriorRenderer.material.color = Config.TRANSPARENT_COLOR;
	}

	public IEnumerator FadeToNight()
	{
		// The music fade runs alongside and also uses Config.FADE_TIME. hotelExteriorNightRenderer
		// is left alone here and is handled by FadeInNightExterior.
		StartCoroutine(MusicManager.singleton.FadeOutDayMusic());
		float r = 0f;
		while(r<1f)
		{
			backgroundNightRenderer.material.color = Color.Lerp(Config.TRANSPARENT_COLOR, Color.white, r);
			frameNightRenderer.material.color = Color.Lerp(Config.TRANSPARENT_COLOR, Color.white, r);
			stairNightRenderers[0].material.color = Color.Lerp(Config.TRANSPARENT_COLOR, Color.white, r);
			stairNightRenderers[1].material.color = Color.Lerp(Config.TRANSPARENT_COLOR, Color.white, r);
			yield return null;
			r+=Time.deltaTime/Config.FADE_TIME;
		}
		backgroundNightRenderer.material.color = Color.white;
		frameNightRenderer.material.color = Color.white;
		stairNightRenderers[0].material.color = Color.white;
		stairNightRenderers[1].material.color = Color.white;
		// The flag is set only after the fade has completed.
		isNightTime = true;
	}

	public IEnumerator FadeInNightExterior()
	{
		StartCoroutine(MusicManager.singleton.FadeOutResistanceMusic());
		// Sets the starting colour explicitly, so the first frame begins from transparent.
		hotelExteriorNightRenderer.material.color = Config.TRANSPARENT_COLOR;
		float r = 0f;
		while(r<1f)
		{
			hotelExteriorNightRenderer.material.color = Color.Lerp(Config.TRANSPARENT_COLOR, Color.white, r);
			yield return null;
			r+=Time.deltaTime/Config.FADE_TIME;
		}
		hotelExteriorNightRenderer.material.color = Color.white;
	}

	public IEnumerator FadeInBlackForeground()
	{
		StartCoroutine(MusicManager.singleton.FadeOutResistanceMusic());
		blackForeground.material.color = Config.TRANSPARENT_COLOR;
		// The renderer is enabled only after it has been set transparent, so it never shows opaque
		// for a frame. It fades over Config.SLOW_FADE_TIME, the same length as
		// FadeOutResistanceMusic.
		blackForeground.enabled = true;
		float r = 0f;
		while(r<1f)
		{
			blackForeground.material.color = Color.Lerp(Config.TRANSPARENT_COLOR, Color.white, r);
			yield return null;
			r+=Time.deltaTime/Config.SLOW_FADE_TIME;
		}
		blackForeground.material.color = Color.white;
	}
}

public class Location
{
	public LocationType locationType;
	public int locationID;
	public int locationFloor;
	public Transform locationTransform;
	public Transform locationLeftTransform;
	public Transform locationRightTransform;
	
	public Elevator elevator;
	public Area area;
	public Drop drop;
	public Door door;
	public Convo convo;
	public Staff staff;
	
	public Location(Elevator e)
	{
		locationType = LocationType.Elevator;
		
		elevator = e;
		locationID = e.locationID;
		// For an elevator, the floor is the same as its location ID.
		locationFloor = locationID;
		locationTransform = elevator.thisTransform;
	}
	
	public Location(Door d)
	{
		locationType = LocationType.Room;
		
		door = d;
		locationID = d.locationID;
		locationTransform = d.thisTransform;

		// Works out the floor from the location ID through GetFloor.
		locationFloor = locationID.GetFloor();
	}
	
	public Location(Area a)
	{
		locationType = LocationType.Area;
		
		area = a;
		locationID = a.locationID;
		locationTransform = a.thisTransform;

		locationFloor = locationID.GetFloor();
	}
	
	public Location(Convo c)
	{
		locationType = LocationType.Convo;
		
		convo = c;
		locationID = c.locationID;
		// A Convo sets only left and right transforms, so locationTransform stays null for this
		// type.
		locationLeftTransform = c.leftTransform;
		locationRightTransform = c.rightTransform;

		locationFloor = locationID.GetFloor();
	}
	
	public Location(Staff s)
	{
		locationType = LocationType.Staff;
		
		staff = s;
		locationID = s.locationID;
		locationTransform = s.thisTransform;

		locationFloor = locationID.GetFloor();
	}
	
	public Location(Drop d)
	{
		locationType = LocationType.Drop;
		
		drop = d;
		locationID = d.locationID;
		locationTransform = d.thisTransform;

		locationFloor = locationID.GetFloor();
	}
}
