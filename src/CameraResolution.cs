using UnityEngine;

public class CameraResolution : MonoBehaviour
{
	#region Methods (Unity)
	private void Awake ()
	{
		// Resize based on the user's resolution.
		if (!Application.isEditor) {
			// The float cast avoids integer division: 1920/1080 gives 1.78, not 1.
			Camera.main.aspect = (float)Screen.currentResolution.width / Screen.currentResolution.height;
		}

		// Enable vsync and hide the cursor.
		Cursor.visible = false;
		QualitySettings.vSyncCount = 1;
	}
	#endregion
}
