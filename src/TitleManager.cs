//Menu script used to start the game
using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the title screen: it fades in the title and menu entries, takes arrow and space input to
/// start a new game or continue a saved day, then fades out the picture and music before loading
/// the chosen scene.
/// </summary>
public class TitleManager : MonoBehaviour
{
	private AudioSource audioSource;
	public Renderer titleScreen;
	public Renderer title;
	public Renderer startWhiteRenderer;
	public Renderer startBlackRenderer;
	public Renderer continueWhiteRenderer;
	public Renderer continueBlackRenderer;
	public GameObject pressStart;
	public GameObject shadows;
	
	/// <summary>
	/// True only when the saved "ContinueDay" is non-zero; the cursor can move to Continue only
	/// when this is set.
	/// </summary>
	private bool hasContinue;
	private bool isSelectingStart;
	/// <summary>
	/// Latches on the first Space press, so a second press cannot start a second fade coroutine.
	/// </summary>
	private bool hasSelected;
	/// <summary>
	/// Stays false until Opening finishes, and blocks all menu input except Escape.
	/// </summary>
	private bool allowStart;

	private void Awake ()
	{
		allowStart = false;
		isSelectingStart = true;
		hasSelected = false;
		audioSource = GetComponent<AudioSource>();

		// The black renderers mark the highlighted entry, and Start is highlighted first, so only
		// Continue's marker starts hidden.
		continueBlackRenderer.enabled = false;

		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run counts as having no saved
		// day.
		if(PlayerPrefs.GetInt("ContinueDay") == 0)
		{
			hasContinue = false;
			continueWhiteRenderer.enabled = false;
		}
		else
		{
			hasContinue = true;
			continueWhiteRenderer.material.color = Config.TRANSPARENT_COLOR;
			continueBlackRenderer.material.color = Config.TRANSPARENT_COLOR;
		}

		title.material.color = Config.TRANSPARENT_COLOR;
		startWhiteRenderer.material.color = Config.TRANSPARENT_COLOR;
		startBlackRenderer.material.color = Config.TRANSPARENT_COLOR;

	}

	private void Start()
	{
		StartCoroutine(Opening());
	}

	private void Update()
	{
		// Checked before the allowStart gate, so the player can quit even while the opening is
		// still fading in.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}

		if(!allowStart) return;

		if(hasContinue)
		{
			if(Input.GetKeyDown(KeyCode.UpArrow)) HighlightStart(true);
			else if(Input.GetKeyDown(KeyCode.DownArrow)) HighlightStart(false);
		}
		
		if(Input.GetKeyDown(KeyCode.Space))
		{

            if (hasSelected) return;

            hasSelected = true;

            if (isSelectingStart) StartCoroutine(FadeToNightTutorialScene());
            else StartCoroutine(FadeToNightDayScene());
		}
	}
	
	private IEnumerator Opening()
	{
		title.material.color = Config.TRANSPARENT_COLOR;
		yield return new WaitForSeconds(1.5f);



		// u grows by deltaTime / FADE_TIME each frame, so the fade lasts about FADE_TIME seconds;
		// with 0.02 s frames and a FADE_TIME of 1, that is about 50 frames.
		for(float u = 0f; u < 1f; u += Time.deltaTime/Config.FADE_TIME)
		{
			title.material.color = Color.Lerp(Config.TRANSPARENT_COLOR, Color.white, u);
			yield return null;
		}

		// The loop stops while u is still below 1, so the colour is set to its final value here.
		title.material.color = Color.white;
		yield return new WaitForSeconds(0.5f);

		for(float u = 0f; u < 1f; u += Time.deltaTime/Config.FADE_TIME)
		{
			startWhiteRenderer.material.color = Color.Lerp(Config.TRANSPARENT_COLOR, Color.white, u);
			startBlackRenderer.material.color = Color.Lerp(Config.TRANSPARENT_COLOR, Color.white, u);
			// The Continue renderers fade in even when hasContinue is false; they stay unseen
			// because they are disabled, but continueBlack needs its colour for when
			// HighlightStart enables it.
			continueWhiteRenderer.material.color = Color.Lerp(Config.TRANSPARENT_COLOR, Color.white, u);
			continueBlackRenderer.material.color = Color.Lerp(Config.TRANSPARENT_COLOR, Color.white, u);
			yield return null;
		}
		
		startWhiteRenderer.material.color = Color.white;
		startBlackRenderer.material.color = Color.white;
		continueWhiteRenderer.material.color = Color.white;
		continueBlackRenderer.material.color = Color.white;

		pressStart.SetActive(true);
		allowStart = true;
		
	}

    private IEnumerator FadeToNightTutorialScene()
    {
        yield return new WaitForSeconds(0.4f);

        pressStart.SetActive(false);
        continueWhiteRenderer.enabled = false;
        continueBlackRenderer.enabled = false;
        startBlackRenderer.enabled = false;
        startWhiteRenderer.enabled = false;
        shadows.SetActive(false);

        // The music fade is started but not awaited, so it runs alongside the screen fade; both
        // last about FADE_TIME.
        StartCoroutine(FadeOutMusic());

        for (float u = 0f; u < 1f; u += Time.deltaTime / Config.FADE_TIME)
        {
            titleScreen.material.color = Color.Lerp(Color.white, Config.TRANSPARENT_COLOR, u);
            title.material.color = Color.Lerp(Color.white, Config.TRANSPARENT_COLOR, u);
            yield return null;
        }

        titleScreen.material.color = Config.TRANSPARENT_COLOR;
        title.material.color = Config.TRANSPARENT_COLOR;

        // A new game resets ContinueDay, TicksData and CrossesData to 0, so saved progress is
        // dropped before the tutorial loads.
        PlayerPrefs.SetInt("ContinueDay", 0);
        PlayerPrefs.SetInt("TicksData", 0);
        PlayerPrefs.SetInt("CrossesData", 0);

        Application.LoadLevel("TutorialScene");
    }

	private IEnumerator FadeToNightDayScene()
	{
		yield return new WaitForSeconds(0.4f);
		
		pressStart.SetActive(false);
		continueWhiteRenderer.enabled = false;
		continueBlackRenderer.enabled = false;
		startBlackRenderer.enabled = false;
		startWhiteRenderer.enabled = false;
		shadows.SetActive(false);
		
		StartCoroutine(FadeOutMusic());
		
		for(float u = 0f; u < 1f; u += Time.deltaTime/Config.FADE_TIME)
		{
			titleScreen.material.color = Color.Lerp(Color.white, Config.TRANSPARENT_COLOR, u);
			title.material.color = Color.Lerp(Color.white, Config.TRANSPARENT_COLOR, u);
			yield return null;
		}
		
		titleScreen.material.color = Config.TRANSPARENT_COLOR;
		title.material.color = Config.TRANSPARENT_COLOR;

		// The scene name is built from the saved day, so a ContinueDay of 2 loads "Day2Scene".
		// This path runs only when hasContinue was true, so the value was non-zero when the scene
		// opened.
		Application.LoadLevel("Day" + PlayerPrefs.GetInt("ContinueDay") + "Scene");
	}

	/// <summary>
	/// Moves the highlight between Start and Continue. It returns early when the highlight is
	/// already in the requested place, so pressing Up twice does nothing. Otherwise it flips
	/// isSelectingStart and shows that entry's black marker.
	/// </summary>
	private void HighlightStart(bool isUp)
	{
		if(isUp)
		{
			if(isSelectingStart) return;
			
			isSelectingStart = true;
		}
		else
		{
			if(isSelectingStart) isSelectingStart = false;
			else return;
		}
		
		if(isSelectingStart)
		{
			startBlackRenderer.enabled = true;
			continueBlackRenderer.enabled = false;
		}
		else
		{
			startBlackRenderer.enabled = false;
			continueBlackRenderer.enabled = true;
		}
	}

	public IEnumerator FadeOutMusic()
	{
		// Volume falls in a straight line, from 1 to 0, over about FADE_TIME; 0 is set after the
		// loop because u never reaches 1 inside it.
		for(float u = 0f; u < 1; u += Time.deltaTime/Config.FADE_TIME)
		{
			audioSource.volume = 1f - u;
			yield return null;
		}

		audioSource.volume = 0f;
	}


}
