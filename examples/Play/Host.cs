// The host does Unity's part for the game: it loads a scene, runs its frames, hands over the keys,
// and writes down, with the game time, what a player would see and hear.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps the shared state for a play session. The list and callback collect every logged line, and
/// the speech map remembers what each bubble last showed; the static constructor wires the host
/// into the engine's scene loading and audio playback.
/// </summary>
public static class Host
{
	#region Variables (Public)
	/// <summary>
	/// Every line Log has written since the last Start, each prefixed with the game time; Start
	/// clears it.
	/// </summary>
	public static readonly List<string> log = new List<string> ();
	/// <summary>
	/// Called with each line right after it is added to log, so a caller can print lines as they
	/// happen.
	/// </summary>
	public static Action<string> onLog;
	#endregion

	#region Variables (Private)
	/// <summary>
	/// The last text each speech bubble showed, which lets Listen tell a line once rather than
	/// every frame; it is emptied on each scene load, so bubbles from an earlier scene are not
	/// kept.
	/// </summary>
	private static Dictionary<SpeechManager, string> shownSpeech = new Dictionary<SpeechManager, string> ();
	#endregion

	/// <summary>
	/// Runs once, before Host is first used, so every scene load, including the first one from
	/// Start, goes through the hook below.
	/// </summary>
	static Host ()
	{
		Engine.sceneBuilder = sceneName => {
			Log ("Scene " + sceneName);
			shownSpeech.Clear ();
			Scenes.Build (sceneName);
		};
		// One-shot playback is logged as a sound and any other playback as music; a null clip logs
		// the prefix with no name after it.
		AudioSource.played += (source, clip, isOneShot) => Log ((isOneShot ? "Sound " : "Music ") + clip?.name);
	}

	#region Methods (Public)
	/// <summary>
	/// Reset comes first so nothing from a previous run survives, and the log is cleared before
	/// LoadScene so that the first line is the new scene's.
	/// </summary>
	public static void Start (string sceneName)
	{
		Engine.Reset ();
		log.Clear ();
		Engine.LoadScene (sceneName);
	}

	/// <summary>
	/// The frame count is the seconds divided by the frame step, rounded with Math.Round's default
	/// to-even rule; zero seconds runs no frame. Listen follows each frame so a bubble's text is
	/// caught on the frame it appears, and the loop stops early once the game quits.
	/// </summary>
	public static void Run (float seconds)
	{
		for (int frame = 0; frame < Math.Round (seconds / Time.STEP) && !Engine.hasQuit; frame++) {
			Engine.Frame ();
			Listen ();
		}
	}

	// Press a key, hold it that long (one frame at least), release it.
	public static void Key (KeyCode key, float seconds = 0f)
	{
		Engine.Press (key);
		// The hold is never shorter than one step, so the engine runs at least one frame with the
		// key down before it is released.
		Run (Math.Max (seconds, Time.STEP));
		Engine.Release (key);
	}

	/// <summary>
	/// Returns the first component of type T, in Engine.Objects order, on an object with that name,
	/// or on any object when name is null; it returns null if there is none.
	/// </summary>
	public static T Find<T> (string name = null) where T : Component
	{
		return Engine.Objects.Where (o => name == null || o.name == name).Select (o => o.GetComponent<T> ()).FirstOrDefault (c => c != null);
	}

	/// <summary>
	/// With a name, this describes the first object of that name and its active children as a tree;
	/// without one, it gives a short summary of the boy, the guests and the camera.
	/// </summary>
	public static string Look (string name)
	{
		StringBuilder text = new StringBuilder ();
		if (name != null) {
			GameObject target = Engine.Objects.FirstOrDefault (o => o.name == name);
			if (target == null) {
				return "nothing called " + name + "\n";
			}
			Describe (target.transform, 0, text);
			return text.ToString ();
		}
		PlayerController boy = Find<PlayerController> ();
		if (boy != null) {
			text.AppendLine ("Boy at " + boy.thisTransform.position + ", floor " + boy.currentFloor + ", " + boy.playerState + ", " + boy.animator.state);
		}
		// A scene without a GuestManager gives an empty array, so only the boy and the camera are
		// reported.
		foreach (Guest guest in Find<GuestManager> ()?.guests ?? new Guest[0]) {
			text.AppendLine (guest.name + " at " + guest.transform.position + ", " + guest.animator.state + (guest.gameObject.activeSelf ? "" : ", gone"));
		}
		Camera camera = Camera.main;
		text.AppendLine ("Camera at " + camera.transform.position + ", size " + camera.orthographicSize);
		return text.ToString ();
	}
	#endregion

	#region Methods (Private)
	private static void Log (string line)
	{
		// The time is right-aligned in seven characters with two decimals: at 3.5 seconds the line
		// reads "[   3.50] Scene TitleScene".
		line = string.Format ("[{0,7:0.00}] {1}", Time.time, line);
		log.Add (line);
		onLog?.Invoke (line);
	}

	// A speech bubble's text is told as it appears, with the speaker's name.
	private static void Listen ()
	{
		// The bubbles are copied to an array first, and only objects that are active in the
		// hierarchy are checked.
		foreach (SpeechManager speech in Engine.Objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<SpeechManager> ()).Where (s => s != null).ToArray ()) {
			// A disabled renderer counts as no text, so if the same text is shown again later, it
			// is told again.
			string text = speech.GetComponent<Renderer> ().enabled ? speech.GetComponent<TextMesh> ().text : "";
			if (text != "" && (!shownSpeech.TryGetValue (speech, out string before) || before != text)) {
				Transform speaker = speech.transform.parent;
				// A bubble under a child called "Person" is named after that child's parent (a
				// guest, staff member or the Resistance); otherwise it is named after its own
				// parent, as with the boy.
				Log ((speaker.name == "Person" ? speaker.parent : speaker).name + ": " + text);
			}
			// The empty text is recorded too, which is what lets a reappearing line be logged
			// again.
			shownSpeech [speech] = text;
		}
	}

	/// <summary>
	/// Writes one line per object, indented two spaces per level, and then recurses only into
	/// children whose own active flag is set.
	/// </summary>
	private static void Describe (Transform transform, int depth, StringBuilder text)
	{
		GameObject gameObject = transform.gameObject;
		text.Append (' ', depth * 2).Append (gameObject.name).Append (" at ").Append (transform.position);
		Renderer renderer = gameObject.GetComponent<Renderer> ();
		if (renderer != null) {
			Material material = renderer.sharedMaterial;
			// With no material, the alpha is reported as 1.
			text.Append (renderer.enabled ? " shown, alpha " + (material == null ? 1f : material.color.a).ToString ("0.##") : " hidden");
			// The cut-out circle is reported only while _isCutoffOn is nonzero, which is what
			// Door's peek sets on the hotel material.
			if (material != null && material.GetFloat ("_isCutoffOn") != 0f) {
				text.Append (", cut-out at " + material.GetVector ("_CircleCentre") + " radius " + material.GetFloat ("_CircleRadius"));
			}
		}
		if (transform.eulerAngles.z != 0f) {
			text.Append (", turned " + transform.eulerAngles.z.ToString ("0.##"));
		}
		// A negative x scale is how ExtensionTransform.Flip faces art to the left.
		if (transform.localScale.x < 0f) {
			text.Append (", facing left");
		}
		Animator animator = gameObject.GetComponent<Animator> ();
		if (animator != null && animator.state != null) {
			text.Append (", playing " + animator.state);
		}
		TextMesh textMesh = gameObject.GetComponent<TextMesh> ();
		if (textMesh != null && textMesh.text != "") {
			text.Append (", \"" + textMesh.text + "\"");
		}
		AudioSource audioSource = gameObject.GetComponent<AudioSource> ();
		if (audioSource != null) {
			text.Append (", music " + (audioSource.clip == null ? "" : audioSource.clip.name + " ") + "volume " + audioSource.volume.ToString ("0.##") + " pitch " + audioSource.pitch.ToString ("0.##"));
		}
		AudioLowPassFilter lowPassFilter = gameObject.GetComponent<AudioLowPassFilter> ();
		if (lowPassFilter != null && lowPassFilter.enabled) {
			text.Append (", muffled");
		}
		text.AppendLine ();
		foreach (Transform child in transform) {
			if (child.gameObject.activeSelf) {
				Describe (child, depth + 1, text);
			}
		}
	}
	#endregion
}
