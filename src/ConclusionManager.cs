using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the ending chosen by AccusedID in PlayerPrefs. Only the value 1 leads to the victory
/// screen, banner and statue.
/// </summary>
public class ConclusionManager : MonoBehaviour {

	private Renderer resistanceRenderer;

	private Renderer resultRenderer;

	private readonly Vector3 spotlightOffVec = new Vector3 (0f, 1f, 1f);

	private readonly Vector3 circleOffVec = new Vector3 (0f, 0f, 1f);

	private GameObject spotlight;

	private Transform beamTF;

	private Transform circleTF;

	private Renderer suitcaseRenderer;

	private Renderer boyRenderer;

	private readonly Color midColor = new Color (0f, 0f, 0f, 1f);

	private float lerpFactor;

	private Animator suitcaseAnim;

	private Animator boyAnim;

	private Transform bannerTF;

	private Renderer blackForeground;

	private void Awake() {

		//Reference all raw GameObjects (not sprites).
		Transform tf = transform;
		Transform tfScreens = tf.Find ("Screens");
		resistanceRenderer = tfScreens.Find ("Resistance").GetComponent<Renderer> ();

		Transform tfSpotlight = tf.Find ("Spotlight");
		spotlight = tfSpotlight.gameObject;
		beamTF = tfSpotlight.Find ("Beam");
		circleTF = tfSpotlight.Find ("Circle");

		Transform tfAnimations = tf.Find ("Animations");
		suitcaseRenderer = tfAnimations.Find ("Suitcase").GetComponent<Renderer>();
		boyRenderer = tfAnimations.Find ("Boy").GetComponent<Renderer>();
		suitcaseAnim = suitcaseRenderer.GetComponent<Animator> ();
		boyAnim = boyRenderer.GetComponent<Animator> ();
		// The suitcase animation is held at speed 0 until EndSequence sets the speed to 1, after
		// the spotlight has come on.
		suitcaseAnim.speed = 0f;

		bannerTF = tf.Find ("Banner");

		blackForeground = tf.Find ("Black").GetComponent<Renderer> ();

		//Let's see if it failed or succeeded.
		if (PlayerPrefs.GetInt ("AccusedID") == 1) {
			
			//This means that the chosen suspect is the right one!
			resultRenderer = tfScreens.Find ("Victory").GetComponent<Renderer> ();

			//Enable the success banner.
			bannerTF.Find("Success").GetComponent<Renderer>().enabled = true;
		
			//Also change the position of the boy and play the Statue animation.
			boyAnim.transform.position = new Vector3 (8f, -268f, 0f);
			boyAnim.Play ("Statue");

		} else {
			resultRenderer = tfScreens.Find ("Defeat").GetComponent<Renderer> ();

			//Enable the fail banner.
			bannerTF.Find ("Fail").GetComponent<Renderer> ().enabled = true;

			//The classic cry animation needs no change.
			boyAnim.Play ("Cry");
		}
	}

	private void Start() {
		StartCoroutine (EndSequence ());
	}

	private IEnumerator EndSequence() {

		//After a few seconds, light up the screens...
		yield return new WaitForSeconds(2f);

		//And play the conclusion music only.
		ConclusionAudio.singleton.PlayMusic();

		//The spotlight is on the resitance screen.
		yield return StartCoroutine(SpotlightOn());

		//Play the right animation and enable animation playback.
		suitcaseAnim.Play ("End" + PlayerPrefs.GetInt ("AccusedID"));
		suitcaseAnim.speed = 1f;

		//Wait for the animation to play...
		yield return null;
		// This waits for one full pass of the clip, in seconds, at speed 1.
		yield return new WaitForSeconds (suitcaseAnim.GetCurrentAnimatorClipInfo(0)[0].clip.length);

		//The right animation played, play the victory song.
		if (PlayerPrefs.GetInt ("AccusedID") == 1) {
			StartCoroutine(ConclusionAudio.singleton.ChangeWinMusic ());
		}

		//The spotlight is off, time for the end.
		yield return StartCoroutine(SpotlightOff());
		yield return new WaitForSeconds (0.8f);

		//Reveal the result...
		yield return StartCoroutine (SpotlightReveal ());
		yield return new WaitForSeconds (.2f);

		//Wait a bit...
		yield return new WaitForSeconds(0.8f);
		if (PlayerPrefs.GetInt ("AccusedID") != 1) {
			ConclusionAudio.singleton.LowerPitch ();
		}

		//Drop the banner!
		yield return StartCoroutine(BannerDrop() );
		yield return new WaitForSeconds (1f);

		//Done? Wait for space!
		while (true) {
			if (Input.GetKeyDown(KeyCode.Space)) {
				yield return StartCoroutine(FadeInBlackForeground() );
				Application.LoadLevel ("TitleScene");
			}
			yield return null;
		}
	}

	//The spotlight sweeps to reveal the screens...
	private IEnumerator SpotlightOn() {

		//Reset objects' scaling and enable spotlight.
		beamTF.localScale = spotlightOffVec;
		circleTF.localScale = circleOffVec;
		spotlight.SetActive (true);

		//Initialize renderers.
		resistanceRenderer.material.color = Color.black;
		resistanceRenderer.enabled = true;
		suitcaseRenderer.material.color = Color.black;
		suitcaseRenderer.enabled = true;

		//Lerp's time!
		float t = 0f;
		while (t < 1f) {
			// Cubic ease-in. At t = 0.5 the factor is 0.125, so the sweep starts slowly and speeds
			// up. Rate 0.8 gives about 1.25 seconds.
			lerpFactor = t * t * t;
			beamTF.localScale = Vector3.Lerp (spotlightOffVec, Vector3.one, lerpFactor);
			circleTF.localScale = Vector3.Lerp (circleOffVec, Vector3.one, lerpFactor);
			resistanceRenderer.material.color = Color.Lerp (Color.black, Color.white, lerpFactor);
			suitcaseRenderer.material.color = Color.Lerp (Color.black, Color.white, lerpFactor);
			yield return null;
			t += Time.deltaTime * 0.8f;
		}
		// The loop stops before applying t = 1, so the end values are set explicitly.
		beamTF.localScale = Vector3.one;
		circleTF.localScale = Vector3.one;
		resistanceRenderer.material.color = Color.white;
		suitcaseRenderer.material.color = Color.white;
	}

	//The spotlight gets back on the suitcase to focus on the result...
	private IEnumerator SpotlightOff() {

		//Lerp's time again!
		float t = 0f;
		while (t < 1f) {
			lerpFactor = t * t * t;
			beamTF.localScale = Vector3.Lerp (Vector3.one, spotlightOffVec, lerpFactor);
			// The circle shrinks to zero here instead of to circleOffVec. SpotlightReveal resets
			// it before reuse. Rate 1.6 gives about 0.6 seconds.
			circleTF.localScale = Vector3.Lerp (Vector3.one, Vector3.zero, lerpFactor);
			resistanceRenderer.material.color = Color.Lerp (Color.white, Color.black, lerpFactor);
			suitcaseRenderer.material.color = Color.Lerp (Color.white, Color.black, lerpFactor);
			yield return null;
			t += Time.deltaTime * 1.6f;
		}

		//Disable spotlight and uninitialize renderers' references.
		spotlight.SetActive (false);
		resistanceRenderer.enabled = false;
		suitcaseRenderer.enabled = false;
	}

	//Same as above but with the new screen, which has been selected with respect to the accused ID.
	private IEnumerator SpotlightReveal() {

		//Reset objects' scaling and enable spotlight.
		beamTF.localScale = spotlightOffVec;
		circleTF.localScale = circleOffVec;
		spotlight.SetActive (true);

		//Initialize renderers.
		resultRenderer.material.color = Config.TRANSPARENT_COLOR;
		resultRenderer.enabled = true;
		boyRenderer.material.color = midColor;
		boyRenderer.enabled = true;

		//Lerp's times!
		float t = 0f;
		while (t < 1f) {
			lerpFactor = t * t * t;
			beamTF.localScale = Vector3.Lerp (spotlightOffVec, Vector3.one, lerpFactor);
			circleTF.localScale = Vector3.Lerp (circleOffVec, Vector3.one, lerpFactor);
			resultRenderer.material.color = Color.Lerp (Color.black, Color.white, lerpFactor);
			boyRenderer.material.color = Color.Lerp (Color.black, Color.white, lerpFactor);
			yield return null;
			// Rate 2.4 makes the reveal last about 0.4 seconds.
			t += Time.deltaTime * 2.4f;
		}
		beamTF.localScale = Vector3.one;
		circleTF.localScale = Vector3.one;
		resultRenderer.material.color = Color.white;
		boyRenderer.material.color = Color.white;
	}

	private IEnumerator BannerDrop() {

		//The Y position will be Lerped between start and a little bit above the intermediate point.
		float t = 0f;
		while (t < 1f) {
			// The squared t eases the fall from 500 down to 128 over about a third of a second.
			bannerTF.SetPositionY(Mathf.Lerp (500f, 128f, t*t));
			yield return null;
			t += Time.deltaTime * 3f;
		}

		//Play the sound.
		ConclusionAudio.singleton.PlayBanner();

		//The next Lerp will go between the reached point and a little bit below the intermediate point.
		//A nice parabole gets applied to the t and ensures a nice appearance.
		t = 0f;
		while (t < 1f) {
			// -4t(t-1) is 0 at t = 0 and t = 1 and peaks at 1 when t = 0.5. The banner rises 37
			// units above 128 and lands back on it.
			bannerTF.SetPositionY(Mathf.Lerp (128f, 165f, -4f * t * (t-1f)));
			yield return null;
			t += Time.deltaTime * 4f;
		}

		//Play the sound.
		ConclusionAudio.singleton.PlayBanner();

		//The next Lerp will go between the reached point and a little bit above the intermediate point.
		//A nice parabole gets applied to the t and ensures a nice appearance.
		t = 0f;
		while (t < 1f) {
			// Each bounce is lower (22, then 7, then 3 units) and quicker (rates 5, 6, 7), and a
			// sound plays on every landing.
			bannerTF.SetPositionY(Mathf.Lerp (128f, 150f, -4f * t * (t-1f)));
			yield return null;
			t += Time.deltaTime * 5f;
		}

		//Play the sound.
		ConclusionAudio.singleton.PlayBanner();

		//The next one, below intermediate position but different.
		t = 0f;
		while (t < 1f) {
			bannerTF.SetPositionY(Mathf.Lerp (128f, 135f, -4f * t * (t-1f)));
			yield return null;
			t += Time.deltaTime * 6f;
		}

		//Play the sound.
		ConclusionAudio.singleton.PlayBanner();

		//The next one, above intermediate position but different.
		t = 0f;
		while (t < 1f) {
			bannerTF.SetPositionY(Mathf.Lerp (128f, 131f, -4f * t * (t-1f)));
			yield return null;
			t += Time.deltaTime * 7f;
		}

		//Play the sound after the end;
		ConclusionAudio.singleton.PlayBanner();
	}

	//Fade in black foreground for quit.
	public IEnumerator FadeInBlackForeground() {
		//Add music fadeOut
		StartCoroutine(ConclusionAudio.singleton.FadeOutMusic());
		//Fade in black foreground.
		blackForeground.material.color = Config.TRANSPARENT_COLOR;
		blackForeground.enabled = true;
		float t = 0f;
		while (t < 1f) {
			// The tint goes to white, which shows the sprite at its own colour with full opacity.
			blackForeground.material.color = Color.Lerp (Config.TRANSPARENT_COLOR, Color.white, t);
			yield return null;
			t += Time.deltaTime / Config.SLOW_FADE_TIME;
		}
		blackForeground.material.color = Color.white;
	}
}
