// The host's scenes: what Unity would load from the scene files, built with the objects, children,
// field values, clips, colliders, tags and layers that the scripts look up. Art is a blank placeholder.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds, in code, each scene that Host's scene hook asks for, giving every object the names,
/// children, components and field values that the game scripts look up.
/// </summary>
public static class Scenes
{
	#region Variables (Private)
	/// <summary>
	/// The corridor height of each floor, indexed from the basement at 0 to the top floor at 4.
	/// Location IDs divide by 100 to index it, so room 302 gives floor 3 and a y of 1835.
	/// </summary>
	private static readonly float[] corridorY = { 330f, 732f, 1357f, 1835f, 2307f };
	#endregion

	#region Methods (Public)
	/// <summary>
	/// A name not listed here throws an ArgumentException, which stops the load.
	/// </summary>
	public static void Build (string sceneName)
	{
		switch (sceneName) {
		case "TitleScene":
			BuildTitle ();
			break;
		case "IntroScene":
			MainCamera ();
			Make ("Intro").AddComponent<IntroManager> ();
			break;
		case "TutorialScene":
			BuildHotel (0);
			break;
		case "Day1Scene":
		case "Day2Scene":
		case "Day3Scene":
			// The fourth character of "Day2Scene" is '2', and subtracting '0' turns it into day 2;
			// the tutorial uses day 0.
			BuildHotel (sceneName [3] - '0');
			break;
		case "ConclusionScene":
			BuildConclusion ();
			break;
		default:
			throw new System.ArgumentException ("no scene called " + sceneName);
		}
	}
	#endregion

	#region Methods (Scenes)
	private static void BuildTitle ()
	{
		MainCamera ();
		GameObject titleObject = Make ("Title");
		AudioSource music = titleObject.AddComponent<AudioSource> ();
		music.clip = new AudioClip ("TitleMusic");
		// With playOnAwake set, the title music starts as the object wakes, without a call from
		// TitleManager.
		music.playOnAwake = true;
		TitleManager title = titleObject.AddComponent<TitleManager> ();
		title.titleScreen = Art ("TitleScreen", titleObject.transform);
		title.title = Art ("TitleText", titleObject.transform);
		title.startWhiteRenderer = Art ("StartWhite", titleObject.transform);
		title.startBlackRenderer = Art ("StartBlack", titleObject.transform);
		title.continueWhiteRenderer = Art ("ContinueWhite", titleObject.transform);
		title.continueBlackRenderer = Art ("ContinueBlack", titleObject.transform);
		title.pressStart = Art ("PressStart", titleObject.transform).gameObject;
		title.pressStart.AddComponent<Flash> ();
		// The "press start" art is hidden at first and has a Flash component ready for when it is
		// shown.
		title.pressStart.SetActive (false);
		title.shadows = Make ("Shadows", titleObject.transform);
		for (int i = 0; i < 2; i++) {
			// Two shadows are placed 150 apart, at y -200 and -50 under the Shadows object.
			Art ("Shadow" + i, title.shadows.transform, 0f, -200f + 150f * i).gameObject.AddComponent<Shadow> ();
		}
		Art ("Cloud", titleObject.transform, 300f, 300f).gameObject.AddComponent<Cloud> ();
	}

	private static void BuildConclusion ()
	{
		MainCamera ();
		GameObject audioObject = Make ("ConclusionAudio");
		audioObject.AddComponent<AudioSource> ().clip = new AudioClip ("ConclusionMusic");
		ConclusionAudio conclusionAudio = audioObject.AddComponent<ConclusionAudio> ();
		conclusionAudio.winMusic = new AudioClip ("WinMusic");
		conclusionAudio.suitcase = new AudioClip ("Suitcase");
		conclusionAudio.banner = new AudioClip ("Banner");

		Transform conclusion = Make ("Conclusion").transform;
		Transform screens = Make ("Screens", conclusion).transform;
		foreach (string screen in new[] { "Resistance", "Victory", "Defeat" }) {
			// All three end screens start hidden.
			Art (screen, screens).enabled = false;
		}
		GameObject spotlight = Make ("Spotlight", conclusion);
		Art ("Beam", spotlight.transform);
		Art ("Circle", spotlight.transform);
		spotlight.SetActive (false);
		Transform animations = Make ("Animations", conclusion).transform;
		Renderer suitcase = Art ("Suitcase", animations);
		suitcase.enabled = false;
		Animator suitcaseAnimator = suitcase.gameObject.AddComponent<Animator> ();
		// There is one non-looping three-second End clip per guest, each firing PlayLuggage one
		// second in.
		for (int i = 0; i < Config.GUEST_NUMBER; i++) {
			AnimationClip end = Clip ("End" + i, 3f, "PlayLuggage", 1f);
			end.isLooping = false;
			suitcaseAnimator.clips.Add (end);
		}
		suitcase.gameObject.AddComponent<ConclusionSounds> ();
		Renderer boy = Art ("Boy", animations, 0f, -268f);
		boy.enabled = false;
		// The boy's Statue and Cry clips are added for the conclusion to play; the boy starts
		// hidden.
		boy.gameObject.AddComponent<Animator> ().clips.AddRange (new[] { Clip ("Statue", 1f), Clip ("Cry", 1f) });
		Transform banner = Make ("Banner", conclusion, 0f, 500f).transform;
		Art ("Success", banner).enabled = false;
		Art ("Fail", banner).enabled = false;
		Art ("Black", conclusion).enabled = false;
		conclusion.gameObject.AddComponent<ConclusionManager> ();
	}

	/// <summary>
	/// The order matters. The boy comes first because the camera needs his transform, the item
	/// prefabs must exist before the drops and the tutorial package, and all stairs are made before
	/// they are linked.
	/// </summary>
	private static void BuildHotel (int dayID)
	{
		// The boy, in the basement by his bed.
		GameObject boy = Make ("Boy", null, -1560f, corridorY [0]);
		boy.tag = "Boy";
		boy.layer = LayerMask.NameToLayer ("Boy");
		boy.AddComponent<Rigidbody2D> ();
		Box (boy, 60f);
		Animator boyAnimator = Art ("Flip", boy.transform).gameObject.AddComponent<Animator> ();
		// CoverWalk is the only boy clip with an event, firing PlayCoverSlap 0.3 seconds into its
		// 0.6 seconds.
		boyAnimator.clips.AddRange (new[] { Clip ("Idle"), Clip ("Walk"), Clip ("CoverIdle"), Clip ("CoverWalk", 0.6f, "PlayCoverSlap", 0.3f) });
		boyAnimator.gameObject.AddComponent<BoySounds> ();
		Bubble (boy.transform);
		Make ("GuestPoint", boy.transform, 0f, 300f);
		Make ("CarryPoint", boy.transform, 0f, 100f);
		// Floor 0 matches the starting height of corridorY[0].
		boy.AddComponent<PlayerController> ().currentFloor = 0;

		GameObject cameraObject = MainCamera ();
		cameraObject.transform.position = Config.CAMERA_BACKGROUND_POS;
		cameraObject.GetComponent<Camera> ().orthographicSize = Config.CAMERA_BACKGROUND_SIZE;
		// The camera starts on the wide background view and is given the boy to follow.
		cameraObject.AddComponent<CameraManager> ().lobbyBoy = boy.transform;

		// The managers.
		GameObject managers = Make ("GameManager");
		GameManager gameManager = managers.AddComponent<GameManager> ();
		gameManager.dayID = dayID;
		gameManager.scaryMask = Art ("ScaryMask", managers.transform).gameObject;
		gameManager.scaryMask.SetActive (false);
		managers.AddComponent<ScheduleManager> ();
		AudioManager audioManager = Audio ("AudioManager", null).AddComponent<AudioManager> ();
		// Every public AudioClip field gets a clip named after the field itself, so the sound
		// names in the log are the field names.
		foreach (System.Reflection.FieldInfo field in typeof (AudioManager).GetFields ()) {
			if (field.FieldType == typeof (AudioClip)) {
				field.SetValue (audioManager, new AudioClip (field.Name));
			}
		}
		// This fills every slot of the bird array with "bird0", "bird1" and so on.
		for (int i = 0; i < audioManager.birdSounds.Length; i++) {
			audioManager.birdSounds [i] = new AudioClip ("bird" + i);
		}
		MusicManager musicManager = Audio ("MusicManager", "DayMusic").AddComponent<MusicManager> ();
		musicManager.nightMusic = new AudioClip ("NightMusic");
		musicManager.resistanceMusic = new AudioClip ("ResistanceMusic");
		musicManager.accusationMusic = new AudioClip ("AccusationMusic");
		Art ("Heading", null, 0f, 2025f).gameObject.AddComponent<Heading> ();

		// The hotel, its night and its exterior.
		GameObject hotel = Make ("Hotel");
		// Door reads this shared material for its peek cut-out, and Look reports the cut-out from
		// it.
		hotel.AddComponent<SpriteRenderer> ().sharedMaterial = new Material { name = "Hotel" };
		HotelManager hotelManager = hotel.AddComponent<HotelManager> ();
		hotelManager.hotelExteriorRenderer = Art ("Exterior", hotel.transform);
		hotelManager.hotelExteriorNightRenderer = Art ("ExteriorNight", hotel.transform);
		hotelManager.backgroundNightRenderer = Art ("BackgroundNight", hotel.transform);
		hotelManager.frameNightRenderer = Art ("FrameNight", hotel.transform);
		hotelManager.blackForeground = Art ("Black", hotel.transform);
		hotelManager.blackForeground.enabled = false;
		hotelManager.stairNightRenderers = new[] { Art ("StairNight0", hotel.transform), Art ("StairNight1", hotel.transform) };
		Art ("Cloud0", hotel.transform, -900f, 2800f).gameObject.AddComponent<Cloud> ();
		Art ("Cloud1", hotel.transform, 900f, 2900f).gameObject.AddComponent<Cloud> ();
		Art ("Pendulum", hotel.transform, 200f, 900f).gameObject.AddComponent<Pendulum> ();
		Renderer clock = Art ("Clock", hotel.transform, 200f, 1000f);
		Art ("ShortPointer", clock.transform);
		Art ("LongPointer", clock.transform);
		clock.gameObject.AddComponent<ClockTime> ();

		// The basement: the bed and the Resistance below the floor.
		GameObject bed = Make ("Bed", null, Config.BED_POSITION.x, Config.BED_POSITION.y);
		Box (bed, 150f);
		Icons (bed);
		bed.AddComponent<Bed> ();
		// The Resistance sits POP_UP_DISTANCE below the basement corridor.
		GameObject resistance = Make ("Resistance", null, -1650f, corridorY [0] - Config.POP_UP_DISTANCE);
		Person (resistance, Clip ("Idle"), Clip ("Talk"), Clip ("Burst"));
		resistance.AddComponent<Resistance> ();

		// The stairs, floor to floor.
		Stair[] stairs = new Stair[5];
		// There is one stairway per floor, 0 to 4, and only the basement's stands at x -1400.
		for (int floor = 0; floor < 5; floor++) {
			GameObject stairObject = Make ("Stair" + floor, null, floor == 0 ? -1400f : -1700f, corridorY [floor]);
			stairObject.AddComponent<SpriteRenderer> ();
			Art ("Night", stairObject.transform);
			Icons (stairObject, "Up", "Down");
			Box (stairObject, 100f);
			stairs [floor] = stairObject.AddComponent<Stair> ();
		}
		// The links are set in a second loop, once every stair exists. The top stair has no way up
		// and the basement has no way down, which PlayerController checks before climbing.
		for (int floor = 0; floor < 5; floor++) {
			stairs [floor].linkedExitUp = floor < 4 ? stairs [floor + 1].transform : null;
			stairs [floor].linkedExitDown = floor > 0 ? stairs [floor - 1].transform : null;
		}

		// The elevators, one a floor.
		for (int floor = 1; floor < 5; floor++) {
			GameObject elevator = Make ("Elevator" + floor, null, 0f, corridorY [floor]);
			elevator.AddComponent<SpriteRenderer> ();
			Make ("Hand", elevator.transform, 0f, 200f);
			elevator.AddComponent<Elevator> ().locationID = floor;
		}

		// The items that can be dropped, by itemID.
		List<GameObject> itemPrefabs = new List<GameObject> ();
		foreach (string itemName in new[] { "Package", "Letter", "Cigarette", "Banknote" }) {
			// Count before the Add gives each item its itemID, 0 to 3 in this order, matching its
			// index in the prefab list.
			itemPrefabs.Add (Engine.Prefab (Item (itemName, itemPrefabs.Count, 0f, 0f)));
		}

		// The lobby.
		GameObject manager = Staff ("Manager", 3, 103, -1400f);
		manager.AddComponent<TutorialManager> ();
		Plant (1, -650f);
		Staff ("Receptionist", 1, 102, -800f);
		Convo (105, -300f);
		Area (104, 500f);
		Map (1, 800f);
		Drop (106, 1000f, itemPrefabs);
		Plant (1, 1100f);
		Staff ("Clerk", 0, 101, 1500f);
		// Only the tutorial has a package lying in the lobby. It starts inactive and is handed to
		// the TutorialManager.
		if (dayID == 0) {
			GameObject package = Item ("Package", 0, 1250f, corridorY [1]);
			package.SetActive (false);
			manager.GetComponent<TutorialManager> ().package = package;
		}

		// The guest rooms, the restaurant and the roof garden.
		Door (201, -1200f);
		Door (202, -700f);
		Map (2, -400f);
		Drop (206, -200f, itemPrefabs);
		Area (203, 400f);
		Convo (204, 900f);
		Plant (2, 1100f);
		Staff ("Waiter", 2, 205, 1600f);
		Door (301, -1200f);
		Door (302, -700f);
		Map (3, -400f);
		Door (303, 500f);
		Area (304, 900f);
		Plant (3, 1200f);
		Convo (305, 1350f);
		Drop (306, 1700f, itemPrefabs);
		Map (4, -1200f);
		Area (402, -800f);
		Drop (404, -300f, itemPrefabs);
		Area (401, 800f);
		Plant (4, 1100f);
		Convo (403, 1300f);

		// The guests, each at its room's door.
		GameObject guests = Make ("Guests");
		GuestManager guestManager = guests.AddComponent<GuestManager> ();
		// These three arrays are indexed by guestID, so Config.GUEST_NUMBER must not exceed their
		// five entries.
		string[] guestNames = { "Naima", "Stephen", "Debbie", "William", "Mich" };
		int[] roomIDs = { 201, 202, 301, 302, 303 };
		float[] doorX = { -1200f, -700f, -1200f, -700f, 500f };
		for (int guestID = 0; guestID < Config.GUEST_NUMBER; guestID++) {
			// Each guest starts inside its room. Debbie's room 301 gives corridorY[3] of 1357,
			// plus the room offset that Door.EnterRoom also uses.
			GameObject guestObject = Make (guestNames [guestID], guests.transform, doorX [guestID], corridorY [roomIDs [guestID] / 100] + Config.ROOM_OFFSET.y);
			Box (guestObject, 60f);
			Icons (guestObject);
			Person (guestObject, Clip ("Idle"), Clip ("Walk"), Clip ("Talk"), Clip ("Sleep"), Clip ("Read"), Clip ("Eat"), Clip ("Cower"), Clip ("Count"), Clip ("Drink"),
				Clip ("Smoke", 2f, "PlayCigToke", 0.5f), Clip ("PickFlowers", 2f, "PlayBee2", 0.6f), Clip ("Trip", 1.5f, "ThudLoud", 0.4f), Clip ("Write", 2f, "ThudLight", 0.8f));
			// RoomSounds goes on the Person child, next to the Animator holding the clips with
			// events.
			guestObject.transform.Find ("Person").gameObject.AddComponent<RoomSounds> ();
			Guest guest = guestObject.AddComponent<Guest> ();
			guest.guestID = guestID;
			guest.roomID = roomIDs [guestID];
			guestManager.guests [guestID] = guest;
		}

		// The notebook and the accusation panels.
		GameObject checkBox = Make ("CheckBox");
		foreach (string part in new[] { "Highlight", "Question", "Tick", "Cross" }) {
			Art (part, checkBox.transform).enabled = false;
		}
		GameObject notebookObject = Make ("Notebook");
		Make ("Grid", Art ("Pages", notebookObject.transform).transform);
		Notebook notebook = notebookObject.AddComponent<Notebook> ();
		// The check box is turned into a prefab for the notebook to copy; its parts start hidden.
		notebook.checkBoxPrefab = Engine.Prefab (checkBox);
		for (int i = 0; i < notebook.tutorialNotebooks.Length; i++) {
			notebook.tutorialNotebooks [i] = new Sprite { name = "TutorialNotebook" + i };
		}
		GameObject accusation = Make ("Accusation");
		Art ("AccLeft", accusation.transform, -150f, 0f).enabled = false;
		Art ("AccRight", accusation.transform, 150f, 0f).enabled = false;
		AccusationManager accusationManager = accusation.AddComponent<AccusationManager> ();
		for (int i = 0; i < Config.GUEST_NUMBER; i++) {
			// The accusation portraits follow guestNames order, so index i is guest i, and each
			// starts hidden.
			accusationManager.guests [i] = Art ("Accuse" + guestNames [i], accusation.transform);
			accusationManager.guests [i].enabled = false;
		}
	}
	#endregion

	#region Methods (Parts)
	/// <summary>
	/// The parent is set before the position, so x and y are relative to the parent; a null parent
	/// places the object at the root.
	/// </summary>
	private static GameObject Make (string name, Transform parent = null, float x = 0f, float y = 0f)
	{
		GameObject gameObject = new GameObject (name);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = new Vector3 (x, y, 0f);
		return gameObject;
	}

	private static Renderer Art (string name, Transform parent, float x = 0f, float y = 0f)
	{
		return Make (name, parent, x, y).AddComponent<SpriteRenderer> ();
	}

	/// <summary>
	/// The MainCamera tag is what makes Camera.main find this camera.
	/// </summary>
	private static GameObject MainCamera ()
	{
		GameObject cameraObject = Make ("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera> ();
		cameraObject.AddComponent<CameraResolution> ();
		return cameraObject;
	}

	private static GameObject Audio (string name, string clipName)
	{
		GameObject audioObject = Make (name);
		// A null clipName leaves the source without a clip. The low-pass filter starts disabled,
		// and Look reports "muffled" only while it is enabled.
		audioObject.AddComponent<AudioSource> ().clip = clipName == null ? null : new AudioClip (clipName);
		audioObject.AddComponent<AudioLowPassFilter> ().enabled = false;
		return audioObject;
	}

	/// <summary>
	/// Only a clip given an event name gets an event, which fires at eventTime.
	/// </summary>
	private static AnimationClip Clip (string name, float length = 1f, string eventName = null, float eventTime = 0f)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		if (eventName != null) {
			clip.events = new[] { new AnimationEvent { functionName = eventName, time = eventTime } };
		}
		return clip;
	}

	private static void Box (GameObject gameObject, float width)
	{
		BoxCollider2D box = gameObject.AddComponent<BoxCollider2D> ();
		// The box is 120 high with its centre 60 up, so its bottom edge sits on the object's
		// origin at corridor level.
		box.size = new Vector2 (width, 120f);
		box.offset = new Vector2 (0f, 60f);
	}

	private static void Icons (GameObject gameObject, params string[] iconNames)
	{
		// Icons float 200 above their owner and stay inactive until something activates them.
		GameObject icons = Make ("Icons", gameObject.transform, 0f, 200f);
		foreach (string iconName in iconNames) {
			Art (iconName, icons.transform);
		}
		icons.SetActive (false);
	}

	private static void Bubble (Transform parent)
	{
		GameObject bubble = Art ("SpeechBubble", parent, 0f, 180f).gameObject;
		bubble.AddComponent<TextMesh> ();
		bubble.AddComponent<SpeechManager> ();
	}

	private static void Person (GameObject owner, params AnimationClip[] clips)
	{
		// The child must be named "Person", because Host.Listen names a bubble under it after the
		// owner.
		Renderer person = Art ("Person", owner.transform);
		person.gameObject.AddComponent<Animator> ().clips.AddRange (clips);
		Bubble (person.transform);
	}

	private static GameObject Staff (string name, int staffID, int locationID, float x)
	{
		// The floor comes from locationID / 100, so 103 puts the manager on corridorY[1].
		GameObject staffObject = Make (name, null, x, corridorY [locationID / 100]);
		Box (staffObject, 300f);
		Icons (staffObject);
		Person (staffObject, Clip ("Idle"), Clip ("Talk"));
		// The ray origin sits 600 to the left of the staff member and 50 up.
		Make ("RayOrigin", staffObject.transform, -600f, 50f);
		Staff staff = staffObject.AddComponent<Staff> ();
		staff.staffID = staffID;
		staff.locationID = locationID;
		return staffObject;
	}

	private static GameObject Item (string name, int itemID, float x, float y)
	{
		GameObject itemObject = Art (name, null, x, y).gameObject;
		Box (itemObject, 80f);
		Icons (itemObject);
		itemObject.AddComponent<Item> ().itemID = itemID;
		return itemObject;
	}

	private static void Door (int locationID, float x)
	{
		GameObject doorObject = Art ("Door" + locationID, null, x, corridorY [locationID / 100]).gameObject;
		Box (doorObject, 120f);
		Icons (doorObject);
		doorObject.AddComponent<Door> ().locationID = locationID;
	}

	private static void Map (int floor, float x)
	{
		GameObject mapObject = Art ("Map" + floor, null, x, corridorY [floor]).gameObject;
		Box (mapObject, 120f);
		Icons (mapObject);
		mapObject.AddComponent<Map> ();
	}

	private static void Plant (int floor, float x)
	{
		// The side goes into the name: a negative x gives "Left", so Plant1 at -650 becomes
		// "Plant1Left".
		GameObject plantObject = Art ("Plant" + floor + (x < 0f ? "Left" : "Right"), null, x, corridorY [floor]).gameObject;
		Box (plantObject, 100f);
		Icons (plantObject);
		plantObject.AddComponent<Plant> ();
	}

	private static void Area (int locationID, float x)
	{
		Make ("Area" + locationID, null, x, corridorY [locationID / 100]).AddComponent<Area> ().locationID = locationID;
	}

	private static void Convo (int locationID, float x)
	{
		GameObject convoObject = Make ("Convo" + locationID, null, x, corridorY [locationID / 100]);
		Make ("Left", convoObject.transform, -75f, 0f);
		Make ("Right", convoObject.transform, 75f, 0f);
		Make ("RayOrigin", convoObject.transform, -400f, 50f);
		convoObject.AddComponent<Convo> ().locationID = locationID;
	}

	private static void Drop (int locationID, float x, List<GameObject> itemPrefabs)
	{
		GameObject dropObject = Make ("Drop" + locationID, null, x, corridorY [locationID / 100]);
		Make ("DropPoint", dropObject.transform, 0f, 200f);
		Drop drop = dropObject.AddComponent<Drop> ();
		drop.locationID = locationID;
		// Every drop shares the same prefab list, indexed by itemID.
		drop.dropPrefabs = itemPrefabs;
	}
	#endregion
}
