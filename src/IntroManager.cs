using UnityEngine;

public class IntroManager : MonoBehaviour {

    private void Update() {
		//The player can press spacebar to change context.
		if (Input.GetKeyDown (KeyCode.Space)) {

			//Launch day 1.
			Application.LoadLevel("Day1Scene");
        }
    }
}
