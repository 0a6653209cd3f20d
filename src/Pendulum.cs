/*
 * Swings this object about its z axis between +14 and -14 degrees, with one full swing every
 * 6.28/2.2, about 2.85 seconds.
 */
using UnityEngine;

public class Pendulum : MonoBehaviour
{
	private Transform tf;
	
	private float angle;
	private readonly Vector3 ampVec = 14f * Vector3.forward;
	private const float ANGULAR_SPEED = 2.2f;
	private const float ANGULAR_PERIOD = 6.28f;
	
	void Awake()
	{
		tf = transform;
		
		angle = 0f;
	}
	
	void Update ()
	{
		tf.eulerAngles = ampVec * Mathf.Sin(angle);
		
		angle += Time.deltaTime * ANGULAR_SPEED;
		if(angle > ANGULAR_PERIOD){ angle = 0f; }
	}
}
