using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the accusation sequence once the notebook is finished. The instance registers itself as the
/// singleton in Awake.
/// </summary>
public class AccusationManager : MonoBehaviour {

	public static AccusationManager singleton;

    private Renderer accLeftRend;
    private Renderer accRightRend;
    private Transform accLeft;
    private Transform accRight;

    private int currentAccusation;

    private int selectedAccusation;

    public Renderer[] guests = new Renderer[Config.GUEST_NUMBER];

	private void Awake() {
		singleton = this;
	}

	//Major function that is called when the notebook is finished.
    public IEnumerator StartAccusation () {
        //Start accusation by setting gameState, going to basement and displaying Resistance.
        GameManager.singleton.gameState = GameState.Accusation;
        // The camera move to the basement finishes before Resistance pops up, so the dialogue
        // always plays in the basement view.
        yield return StartCoroutine(CameraManager.singleton.BasementView());
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(Resistance.singleton.PopUp());
        Resistance.singleton.animator.Play("Talk");
        yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("I'm back!"));
        yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("!"));
        yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("So, have you figured out who the government agent is?"));
        yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("..."));
        yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Well if you're not sure, just give us who you suspect. We've got to have those documents."));
        yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("The future of this country is in your hands"));
        yield return StartCoroutine(PlayerController.singleton.speechManager.SayWait("!"));
        yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Who is it then?"));

        //Start accusation music fade.

        StartCoroutine(MusicManager.singleton.FadeToAccusation());
        
        //Let music fade for a bit.
        yield return new WaitForSeconds(1.2f);

        //Accusation is about to begin, safe to initialize.
        Transform tf = this.transform;
        // The arrows are looked up only here, so SwitchAccusation relies on this running first. It
        // is only called from the loop below.
        accLeft = tf.Find("AccLeft");
        accRight = tf.Find("AccRight");
        accLeftRend = accLeft.GetComponent<Renderer>();
        accRightRend = accRight.GetComponent<Renderer>();

        //Put the accusation display at the player's guest point.
        tf.position = PlayerController.singleton.thisTransform.Find("GuestPoint").position;

        //Mute Player's speech bubble.
        PlayerController.singleton.speechManager.BlankSpeech();

        //Start accusation by keeping the counter.
        currentAccusation = 0;

        //Display the guests panels, first guest is enabled.
        guests[0].enabled = true;
        // The selection starts at index 0, so only the right arrow is shown. This shows the right
        // arrow even if guests holds a single entry.
        accRightRend.enabled = true;

        //Small wait at accusation start.
        yield return new WaitForSeconds(0.35f);

        //While the player haven't thrown his accusation.
        bool hasThrownAccusation = false;
        // Input is polled once per frame, and GetKeyDown is true only on the frame of the press.
        // While the notebook is open, Time.timeScale is 0, so the scaled waits in this method
        // stall until it closes.
        while (!hasThrownAccusation) {

            //Do not allow rotation if the notebook is showing.
            if (!Notebook.singleton.isNotebookOpen) {

                //Handles switching the accused guest left/right.
                if (Input.GetKeyDown (KeyCode.RightArrow)) {
                    // Right takes precedence if both arrows are pressed in the same frame.
                    SwitchAccusation (true);
                } else if (Input.GetKeyDown (KeyCode.LeftArrow)) {
                    SwitchAccusation (false);
                }

                //Handles throwing the accusation.
                if (Input.GetKeyDown (KeyCode.Space)) {
                    // Space is read after the arrows. An arrow and Space in the same frame select
                    // the guest the arrow just moved to.
                    hasThrownAccusation = true;
                }
            }

            yield return null;
        }


        //The player has selected someone. Save that info before any display.
        selectedAccusation = currentAccusation;

        //Turn off display.
        accLeftRend.enabled = false;
        accRightRend.enabled = false;

        //Wait a bit before resultst.
        yield return new WaitForSeconds (1.2f);

        //Mute Player's speech.	
        PlayerController.singleton.speechManager.MuteSpeech();

        //Disable the guest that's been accused for showing Resistance...
        guests[selectedAccusation].enabled = false;
        // ConclusionScene reads AccusedID. It treats the value 1 as the right suspect and plays
        // the state "End" plus this id.
        PlayerPrefs.SetInt("AccusedID", selectedAccusation);

        //Play a different dialogue based on the selectedAccusation value.
        switch (selectedAccusation) {

        //Naima
        case 0:
                yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Naima, huh?"));
                break;
        //Stephen
        case 1:
                yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("So it was Stephen?"));
                break;
        //Debbie
        case 2:
                yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Debbie! Of course!"));
                break;
        //William
        case 3:
                yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("I knew it had to be William!"));
                break;
        //Mich
        case 4:
                yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Mich... That makes sense..."));
                break;
        }

        //After that, send the agent and THANK YOU COMRADE!
        yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("I'll send our agents out to steal the documents right away!"));
        yield return StartCoroutine(Resistance.singleton.speechManager.SayWait("Thanks kid! When we win, we'll make a statue of you!"));

        //Give the info the ConclusionScene as PlayerPrefs, delete us for new game.
        PlayerPrefs.SetInt("ContinueDay", 0);
        Notebook.singleton.WipeNotebook();

        //Small wait yeah.
        yield return new WaitForSeconds(0.2f);

        //Fade in black foreground, send into Conclusion.
        yield return StartCoroutine(HotelManager.singleton.FadeInBlackForeground());
        // The notebook sets timeScale to 0 while open, so it is reset here before loading to keep
        // the next scene's timed waits running.
        Time.timeScale = 1f;
        Application.LoadLevel("ConclusionScene");
    }

    /// <summary>
    /// Moves the selection by one guest and clamps it at both ends. Each arrow is shown only when a
    /// move that way is possible. With 5 guests, index 4 hides the right arrow.
    /// </summary>
    private void SwitchAccusation(bool toSwitchRight) {

        //True when switching to the right, false when switching to the left.
        if (toSwitchRight) {
            if (currentAccusation != (guests.Length - 1)) {

                //Switch the guests panels and keep the counter up-to-date, only if not last.
                guests[currentAccusation].enabled = false;
                currentAccusation++;
                guests[currentAccusation].enabled = true;
            }
        } else {
            if (currentAccusation != 0) {

                //Switch the guests panels and keep the counter up-to-date, only if not first.
                guests[currentAccusation].enabled = false;
                currentAccusation--;
                guests[currentAccusation].enabled = true;
            }
        }

        //Update the renderers of accLeft and accRight.
        if (currentAccusation == 0) {
            accLeftRend.enabled = false;
            accRightRend.enabled = true;
        } else if (currentAccusation == (guests.Length - 1)) {
            accLeftRend.enabled = true;
            accRightRend.enabled = false;
        } else {
            accLeftRend.enabled = true;
            accRightRend.enabled = true;
        }
    }
}
