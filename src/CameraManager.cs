/*
 * Drives the main camera as a singleton, either easing it after the lobbyBoy transform or playing
 * scripted transitions. FixedUpdate calls whatever method the State delegate holds, and FocusBoy
 * switches that delegate between FollowBoy and nothing. Each transition coroutine blends
 * orthographic size and position linearly from stored start values to end values over
 * Config.CAMERA_TRANSITION_DURATION seconds, then snaps to the end values. BoyView turns following
 * back on when it finishes, while the other transitions turn it off first. All transitions share
 * the start and end fields, so two running at once would overwrite each other's endpoints.
 */
using UnityEngine;
using System.Collections;

public class CameraManager : MonoBehaviour
{
	public static CameraManager singleton;
	private Camera cameraMain;
	private Transform cameraMainTransform;

	public Transform lobbyBoy;

	private bool toFollowBoy;
	private Vector3 easePosition;

	private float startCameraSize;
	private float endCameraSize;
	private Vector3 startCameraPos;
	private Vector3 endCameraPos;

	private State state;
	private delegate void State();
	
	void Awake()
	{
		singleton = this;
		cameraMain = GetComponent<Camera>();
		cameraMainTransform = transform;
		
		// Seeds the eased position at the target, so the first follow step starts there rather
		// than at the origin.
		easePosition = lobbyBoy.position;
		// The camera starts with no state and holds still until something calls FocusBoy(true), as
		// BoyView does at its end.
		FocusBoy(false);
	}

	void FixedUpdate()
	{
		if(state != null)
		{
			state();
		}
	}

	private void FollowBoy()
	{
		// Each physics step closes a fixed fraction of the remaining gap. With a factor of 0.1 and
		// a 10-unit gap, the camera moves 1 unit and then 0.9. Because this runs in FixedUpdate,
		// the pace depends on the physics rate and not the frame rate.
		easePosition = easePosition + Config.CAMERA_FOLLOW_EASE*(lobbyBoy.position - easePosition);
		cameraMainTransform.position = easePosition + Config.CAMERA_BOY_OFFSET;
	}

	public void FocusBoy(bool toFB)
	{
		if(toFB)
		{
			state = FollowBoy;
		}
		else
		{
			state = null;
		}
	}

	public Vector2 GetCameraPosXY()
	{
		// The Vector3 is converted implicitly to a Vector2, so z is dropped.
		return cameraMainTransform.position;
	}

	public float GetCameraScale()
	{
		// Gives 1 at the normal size and 2 when the view is twice as wide.
		return cameraMain.orthographicSize/Config.CAMERA_NORMAL_SIZE;
	}

	public IEnumerator BackgroundView()
	{
		FocusBoy(false);
		startCameraSize = cameraMain.orthographicSize; endCameraSize = Config.CAMERA_BACKGROUND_SIZE;
		startCameraPos = cameraMainTransform.position; endCameraPos = Config.CAMERA_BACKGROUND_POS;

		// r advances only after the yield, so the first frame shows the exact start. The loop
		// stops once r reaches 1, so its last frame is short of the end, and the assignments after
		// it snap into place. For example, a 2 s duration with 0.5 s frames draws r at 0, 0.25,
		// 0.5 and 0.75, then snaps.
		float r = 0f;
		while(r<1f)
		{
			cameraMain.orthographicSize = startCameraSize*(1f-r) + endCameraSize*r;
			cameraMainTransform.position = startCameraPos*(1f-r) + endCameraPos*r;
			yield return null;
			r+=Time.deltaTime/Config.CAMERA_TRANSITION_DURATION;
		}
		cameraMain.orthographicSize = endCameraSize;
		cameraMainTransform.position = endCameraPos;
	}
	
	public IEnumerator ScopeView()
	{
		FocusBoy(false);
		// The size starts from Config.CAMERA_NORMAL_SIZE, not from the camera's current size.
		startCameraSize = Config.CAMERA_NORMAL_SIZE; endCameraSize = Config.CAMERA_SCOPE_SIZE;
		startCameraPos = cameraMainTransform.position; endCameraPos = Config.CAMERA_SCOPE_POS;
		
		float r = 0f;
		while(r<1f)
		{
			cameraMain.orthographicSize = startCameraSize*(1f-r) + endCameraSize*r;
			cameraMainTransform.position = startCameraPos*(1f-r) + endCameraPos*r;
			yield return null;
			r+=Time.deltaTime/Config.CAMERA_TRANSITION_DURATION;
		}
		cameraMain.orthographicSize = endCameraSize;
		cameraMainTransform.position = endCameraPos;
	}

	public IEnumerator BoyView()
	{
		startCameraSize = cameraMain.orthographicSize; endCameraSize = Config.CAMERA_NORMAL_SIZE;
		// The target is read once, so later movement of the player during the transition is not
		// followed.
		startCameraPos = cameraMainTransform.position; endCameraPos = PlayerController.singleton.thisTransform.position + Config.CAMERA_BOY_OFFSET;
		
		float r = 0f;
		while(r<1f)
		{
			cameraMain.orthographicSize = startCameraSize*(1f-r) + endCameraSize*r;
			cameraMainTransform.position = startCameraPos*(1f-r) + endCameraPos*r;
			yield return null;
			r+=Time.deltaTime/Config.CAMERA_TRANSITION_DURATION;
		}
		cameraMain.orthographicSize = endCameraSize;
		cameraMainTransform.position = endCameraPos;

		// Following resumes only after the transition has fully finished.
		FocusBoy(true);
	}
	
	public IEnumerator BasementView()
	{
		FocusBoy(false);

		startCameraSize = cameraMain.orthographicSize; endCameraSize = Config.CAMERA_BASEMENT_SIZE;
		startCameraPos = cameraMainTransform.position; endCameraPos = Config.CAMERA_BASEMENT_POS;
		
		float r = 0f;
		while(r<1f)
		{
			cameraMain.orthographicSize = startCameraSize*(1f-r) + endCameraSize*r;
			cameraMainTransform.position = startCameraPos*(1f-r) + endCameraPos*r;
			yield return null;
			r+=Time.deltaTime/Config.CAMERA_TRANSITION_DURATION;
		}
		cameraMain.orthographicSize = endCameraSize;
		cameraMainTransform.position = endCameraPos;
	}
}
