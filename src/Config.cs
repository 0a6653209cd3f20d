/*
 * Holds game-wide tuning values that the other scripts share: camera and bed positions, input
 * keys, durations in seconds, speeds, ranges, and the fixed lines guests say when the boy is
 * caught or too far away.
 */
using UnityEngine;

public static class Config
{
	#region Variables (Read)
	/// <summary>
	/// Elevator indexes this by floor, so valid floors run from 0 to 4; each entry is the pointer
	/// hand's Z rotation in degrees, with floor 0 at no rotation.
	/// </summary>
	public static readonly Vector3[] ELEVATOR_POINTER_ANGLE = new Vector3[] {
		Vector3.zero,
		new Vector3 (0f, 0f, 80f),
		new Vector3 (0f, 0f, 30f),
		new Vector3 (0f, 0f, -30f),
		new Vector3 (0f, 0f, -80f)
	};
	public static readonly Vector3 CAMERA_SCOPE_POS = new Vector3 (0f, 1900f, -10f);
	public static readonly Vector3 CAMERA_BACKGROUND_POS = new Vector3 (0f, 2025f, -10f);
	public static readonly Vector3 CAMERA_BASEMENT_POS = new Vector3 (-1703f, 482f, -10f);
	public static readonly Vector3 CAMERA_BOY_OFFSET = new Vector3 (0f, 200f, -10f);
	public static readonly Vector3 TUTORIAL_POSITION = new Vector3 (-1260f, 738f, 0f);
	public static readonly Color TRANSPARENT_COLOR = new Color (1f, 1f, 1f, 0f);
	public static readonly Vector3 ROOM_OFFSET = new Vector3 (0f, 10f, 0f);
	public static readonly Vector3 BED_POSITION = new Vector3 (-1760f, 330f, 0f);
	#endregion
	
	#region Variables (Constant)
	// Keyboard
	public const KeyCode KEY_LEFT = KeyCode.LeftArrow;
	public const KeyCode KEY_RIGHT = KeyCode.RightArrow;
	public const KeyCode KEY_UP = KeyCode.UpArrow;
	public const KeyCode KEY_DOWN = KeyCode.DownArrow;
	public const KeyCode KEY_ACTION = KeyCode.Space;
	public const KeyCode KEY_NOTEBOOK = KeyCode.Tab;

	// Timing
	public const float ELEVATOR_TRAVEL_TIME = 1.4f;
	/// <summary>
	/// SwitchFloor sweeps the pointer over ELEVATOR_TRAVEL_TIME (1.4 s) and ArriveFloor over this
	/// shorter 0.6 s.
	/// </summary>
	public const float ELEVATOR_ARRIVE_TIME = 0.6f;
	public const float CAMERA_FOLLOW_EASE = 0.1f;
	public const int CAMERA_TRANSITION_SPEED = 1;
	public const int CAMERA_NORMAL_SIZE = 384;
	public const int CAMERA_STAIRS_SIZE = 800;
	public const int CAMERA_BASEMENT_SIZE = 170;
	public const int CAMERA_SCOPE_SIZE = 1400;
	public const int CAMERA_BACKGROUND_SIZE = 2025;
	public const float CAMERA_TRANSITION_DURATION = 0.8f;
	public const float FADE_TIME = 1.6f;
	public const float SLOW_FADE_TIME = 2.4f;
	public const float CORRIDOR_RANDOM_X = 40f;
	/// <summary>
	/// Units per second; Bed multiplies it by the fixed timestep on each physics step of the walk
	/// to the bed.
	/// </summary>
	public const float PLAYER_MOVE_SPEED = 480f;
	public const float COVER_MOVE_SPEED = 220f;
	public const float COVER_LIFT_HEIGHT = 40f;
	public const float EAVESDROP_HEIGHT = 100f;
	public const int GUEST_NUMBER = 5;
	public const int TRAIT_NUMBER = 5;
	public const float GUEST_WALK_SPEED = 300f;
	public const float GUEST_DETECT_RANGE = 100f;
	public const float CUTOUT_RADIUS_RANGE = 200f;
	public const float CUTOUT_RADIUS_MIN = 100f;
    public const float EAVESDROP_DISCOVER_DISTANCE = 400f;
    /// <summary>
    /// Worked out at compile time as 1 / 400 = 0.0025, so callers can multiply instead of divide.
    /// </summary>
    public const float EAVESDROP_DISCOVER_DISTANCE_RECIPROCAL = 1 / EAVESDROP_DISCOVER_DISTANCE;
	public const float EAVESDROP_INCREMENTS = 1f;
	public const string EAVESDROP_REPRIMAND = "Are you eavesdropping?!";
	public const float FORCE_UNEAVESDROP_DURATION = 1.2f;
	public const float SAY_DURATION = 3f;
	/// <summary>
	/// The gap between alternating lines in Staff, also subtracted from the schedule duration per
	/// line; a 10 s schedule gets three lines, leaving 6, then 2, then −2, which ends the talk.
	/// </summary>
	public const float SAY_ALTERNATE_WAIT = 4f;
	public const string NIGHT_TEXT = "zzz";
	public const float SAY_WAIT_MIN = 0.4f;
	public const float ITEM_DROP_SPEED = 300f;
	/// <summary>
	/// Length of the rightward raycast Staff uses to look for the boy.
	/// </summary>
	public const float CONVO_DETECT_LINE = 800f;
	public const string CONVO_REPRIMAND_0 = "Look at this little snoop!";
	public const string CONVO_REPRIMAND_1 = "We can see you eavesdropping, little boy.";
	/// <summary>
	/// Said instead of the real line when that raycast finds no boy.
	/// </summary>
	public const string GARBAGE_TEXT = "... ...";
	public const float TOPPLE_CHANCE = 100f;
	public const float POP_UP_DURATION = 1f;
	public const float POP_UP_DISTANCE = 100f;
	public const float FORCE_BED_TIME = 2f;
	public const float SOUND_RANGE = 500f;
	#endregion
}
