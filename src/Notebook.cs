using UnityEngine;

/// <summary>
/// Checkbox grid indexed [guest, trait]. In each cell, normally exactly one of question, tick or
/// cross is shown.
/// </summary>
public class Notebook : MonoBehaviour {

	public static Notebook singleton;

	private const float FIRST_POS_X = 186f;
	private const float FIRST_POS_Y = 107f;
	private const float CHECKBOX_DISTANCE = 50f;

	/// <summary>
	/// Cursor moves stop at index 4 and the save bits use i + j*5, so both dimensions are assumed
	/// to be 5.
	/// </summary>
	private GameObject[,] checkboxes = new GameObject[Config.GUEST_NUMBER, Config.TRAIT_NUMBER];

	private Renderer[,] highlights = new Renderer[Config.GUEST_NUMBER, Config.TRAIT_NUMBER];

	private Renderer[,] questions = new Renderer[Config.GUEST_NUMBER, Config.TRAIT_NUMBER];

	[HideInInspector]
	public Renderer[,] ticks = new Renderer[Config.GUEST_NUMBER, Config.TRAIT_NUMBER];

	[HideInInspector]
	public Renderer[,] crosses = new Renderer[Config.GUEST_NUMBER, Config.TRAIT_NUMBER];

	private Transform notebookTransform;

	private GameObject page;

	private SpriteRenderer notebookRenderer;

	public GameObject checkBoxPrefab;

	public Sprite[] tutorialNotebooks = new Sprite[4];

	private int currentCoordX;

	private int currentCoordY;

	private int tutorialRows;

	[HideInInspector]
	public bool isNotebookOpen;

	private Transform gridTransform;

	public delegate void State();
	public State state;

	private void Awake() {
		singleton = this;
		notebookTransform = GetComponent<Transform> ();
		Transform spriteRendererTransform = notebookTransform.Find ("Pages");
		notebookRenderer = spriteRendererTransform.GetComponent<SpriteRenderer> ();
		page = notebookTransform.Find ("Pages").gameObject;
		page.SetActive (false);

		isNotebookOpen = false;

		gridTransform = spriteRendererTransform.Find ("Grid");

		currentCoordX = 0;
		currentCoordY = 0;
	}

	private void Start() {

		//Generate a 5*5 grid of checkboxes on the notebook and set their visuals.
		GenerateGrid ();

		//The first checkbox is set to be highlighted.
		highlights[currentCoordX, currentCoordY].enabled = true;

		// The notebook starts closed. Update calls whichever behaviour state holds.
		state = new State(NotebookClosed);
	}

	//Instantiate all 5 * 5 checkboxes and set up them.
	private void GenerateGrid() {

		//Double loop to instantiate checkboxes and get references to all of them.
		for (int i = 0; i < Config.GUEST_NUMBER; i++) {
			for (int j = 0; j < Config.TRAIT_NUMBER; j++) {

				//Instantiate the checkbox.
				checkboxes [i, j] = Instantiate (checkBoxPrefab, 
					new Vector3 (FIRST_POS_X + i * CHECKBOX_DISTANCE, 
						FIRST_POS_Y - j * CHECKBOX_DISTANCE, 0f), 
					Quaternion.identity) as GameObject;

				//Get reference to current checkbox.
				Transform check = checkboxes [i, j].transform;

				//Set checkbox parent to the grid.
				check.parent = gridTransform;

				//Get references to the checkbox renderers.
				highlights [i, j] = check.Find ("Highlight").GetComponent<Renderer> ();
				questions [i, j] = check.Find ("Question").GetComponent<Renderer> ();
				ticks [i, j] = check.Find ("Tick").GetComponent<Renderer> ();
				crosses [i, j] = check.Find ("Cross").GetComponent<Renderer> ();

			}
		}

		//Restore the notebook for the new day.
		if (GameManager.singleton.dayID != 0) {
			RestoreNotebook ();
		}

		//Disables the question marks that have been checked off.
		for (int i = 0; i < Config.GUEST_NUMBER; i++) {
			for (int j = 0; j < Config.TRAIT_NUMBER; j++) {

				// Restore must run before this, so that the cells it ticked or crossed do not also
				// show a question mark.
				if (!ticks [i, j].enabled && !crosses [i, j].enabled) {

					//Question is enabled - not touched yet.
					questions [i, j].enabled = true;
				}
			}
		}
	}

	//Setup tutorials' notebooks.
	public void TutorialSetup(int tutorialID) {

		switch(tutorialID) {

		//First tutorial - 1 row on the notebook.
		case 0:
			tutorialRows = 1;
			break;

		//Second tutorial - 1 row.
		case 1:
			tutorialRows = 1;
			break;

		//Third tutorial - 1 row.
		case 2:
			tutorialRows = 1;
			break;

		//Fourth tutorial - 1 row.
		case 3:
			tutorialRows = 1;
			break;
		}

		//Apply tutorial notebooks.
		notebookRenderer.sprite = tutorialNotebooks [tutorialID];

		//Highlight is removed from current coordinates and re-used for the column "A" of the notebook.
		highlights [currentCoordX, currentCoordY].enabled = false;
		currentCoordX = 0;
		currentCoordY = 0;

		//Enable and disable the appropriate checkboxes.
		for (int i = 0; i < Config.GUEST_NUMBER; i++) {
			for (int j = 0; j < Config.TRAIT_NUMBER; j++) {

				//The checkboxes on rows not needed must be disabled. 
				if (j < tutorialRows) {

					//Enable them and set the question mark active.
					checkboxes [i, j].SetActive (true);
					questions [i, j].enabled = true;
					ticks [i, j].enabled = false;
					crosses [i, j].enabled = false;

				} else {
					checkboxes [i, j].SetActive (false);
				}
			}
		}

		//Highlight is put back to the first checkbox.
		highlights [currentCoordX, currentCoordY].enabled = true;
	}

	//Called after the double loop in GenerateGrid.
	private void RestoreNotebook() {

		int dataTicks = PlayerPrefs.GetInt("TicksData");
		int dataCrosses = PlayerPrefs.GetInt("CrossesData");

		for (int i = 0; i < Config.GUEST_NUMBER; i++) {
			for (int j = 0; j < Config.TRAIT_NUMBER; j++) {
				
				// Cell [i, j] uses bit i + j*5. For example, guest 2 and trait 3 use bit 17. The
				// 25 bits fit in an int.
				ticks [i, j].enabled = ((dataTicks & (1 << (i + j*5))) != 0);
				crosses [i, j].enabled = (dataCrosses & (1 << (i + j*5))) != 0;
			}
		}
	}

	//Provides the state for the notebook to switch behaviors.
	private void Update() {

		state ();
	}

	//NotebookClosed will be put in State, details are in NotebookOpened.
	public void NotebookClosed () {

		ToggleNotebookControls ();
	}

	//State behavior for Notebook (during GameState.Play).
	private void NotebookOpened() {
		
		//Handles notebook controls.
		NotebookControls ();

		//Toggle the notebook.
		ToggleNotebookControls();
	}

	//Toggle ON or OFF the notebook - called in update and checked if GameState is correct.
	private void ToggleNotebookControls() {

		//Handles toggle notebook with TAB.
		if (Input.GetKeyDown(KeyCode.Tab)) {

			//Allow opening of notepad only during certain game states.
			if (GameManager.singleton.gameState == GameState.Play || GameManager.singleton.gameState == GameState.Accusation) {

				//Call ToggleNotebook.
				ToggleNotebook();
			}
		}
	}

    public void ToggleNotebook() {
        //Play the notebook sound.
		AudioManager.singleton.PlayNotebook();

        //Check what state we're in to allow toggling.
        if (state == new State(NotebookOpened)) {
            //Notebook mode is opened and we want to close it.
            page.SetActive(false);
            Time.timeScale = 1f;
            isNotebookOpen = false;
            state = new State(NotebookClosed);
        } else {
            //Notebook mode is closed and we want to open it.
            notebookTransform.position = CameraManager.singleton.GetCameraPosXY();
            float scale = CameraManager.singleton.GetCameraScale();
            notebookTransform.localScale = new Vector3(scale, scale, 1f);
            page.SetActive(true);
            // Pausing scaled time freezes deltaTime and WaitForSeconds elsewhere. Input is still
            // read here because Update keeps running.
            Time.timeScale = 0f;
            isNotebookOpen = true;
            state = new State(NotebookOpened);
        }      
    }

	//Function to move around the notebook and check points.
	private void NotebookControls() {

		//Do not handle controls if the game is in accusation.
		if (GameManager.singleton.gameState == GameState.Accusation) {
			return;
		}

		//Handles right arrow.
		if (Input.GetKeyDown(KeyCode.RightArrow)) {

			//If last grid checkboxe, do nothing.
			if (currentCoordX != 4) {

				//Unhighlight current checkbox.
				highlights[currentCoordX, currentCoordY].enabled = false;

				//Move the coordinates to the checkbox on the right and highlight it.
				currentCoordX++;
				highlights[currentCoordX, currentCoordY].enabled = true;
			}
		}

		//Handles down arrow.
		else if (Input.GetKeyDown(KeyCode.DownArrow)) {

			//If last grid checkbox, or the checkbox below isn't active (not is notebook mode), do nothing.
			if (currentCoordY != 4 && checkboxes [currentCoordX, currentCoordY + 1].activeSelf) {

				//Unhighlight current checkbox.
				highlights[currentCoordX, currentCoordY].enabled = false;

				//Move the coordinates to the checkbox on the bottom and highlight it.
				currentCoordY++;
				highlights[currentCoordX, currentCoordY].enabled = true;
			}
		}

		//Handles left arrow.
		else if (Input.GetKeyDown(KeyCode.LeftArrow)) {

			//If first grid checkboxe, do nothing.
			if (currentCoordX != 0) {

				//Unhighlight current checkbox.
				highlights[currentCoordX, currentCoordY].enabled = false;

				//Move the coordinates to the checkbox on the left and highlight it.
				currentCoordX--;
				highlights[currentCoordX, currentCoordY].enabled = true;
			}
		}

		//Handles up arrow.
		else if (Input.GetKeyDown(KeyCode.UpArrow)) {

			//If first grid checkboxe (top), do nothing.
			if (currentCoordY != 0) {

				//Unhighlight current checkbox.
				highlights[currentCoordX, currentCoordY].enabled = false;

				//Move the coordinates to the checkbox on the top and highlight it.
				currentCoordY--;
				highlights[currentCoordX, currentCoordY].enabled = true;
			}
		}




		//Handles space press.
		if (Input.GetKeyDown (KeyCode.Space)) {
			//Play Pencil Audio
			AudioManager.singleton.PlayPencil();
			//If current checkbox's question mark is enabled, become a tick.
			if (questions[currentCoordX, currentCoordY].enabled) {

				//Disable question mark.
				questions [currentCoordX, currentCoordY].enabled = false;
				ticks [currentCoordX, currentCoordY].enabled = true;
			}

			else if (ticks[currentCoordX, currentCoordY].enabled) {

				ticks [currentCoordX, currentCoordY].enabled = false;
				crosses [currentCoordX, currentCoordY].enabled = true;
			}

			else if (crosses [currentCoordX, currentCoordY].enabled) {

				crosses [currentCoordX, currentCoordY].enabled = false;
				questions [currentCoordX, currentCoordY].enabled = true;
			}
		}
	}
		
	//Saves the ticks as some data for the next day.
	public void SaveNotebook() {

		int dataTicks = 0;
		int dataCrosses = 0;

		for (int i = 0; i < Config.GUEST_NUMBER; i++) {
			for (int j = 0; j < Config.TRAIT_NUMBER; j++) {

				// If a cell had both tick and cross enabled, only the tick would be saved.
				if (ticks[i,j].enabled) {

					//Bit: 1 for a checked point.
					dataTicks += (int)Mathf.Pow(2, i + j*5);
				} else if (crosses[i,j].enabled) {
					
					//Bit: 1 for a crossed point.
					dataCrosses += (int)Mathf.Pow(2, i + j*5);
				}
			}
		}

		PlayerPrefs.SetInt("TicksData", dataTicks);
		PlayerPrefs.SetInt("CrossesData", dataCrosses);
	}

	//Erases the notebook for next "games".
	public void WipeNotebook() {

		// Only the saved data is cleared. The checkboxes currently shown are left as they are.
		PlayerPrefs.SetInt ("TicksData", 0);
		PlayerPrefs.SetInt ("CrossesData", 0);
	}
}
