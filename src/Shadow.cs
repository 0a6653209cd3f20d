/*
 * Moves a translucent object back and forth along x between -1965 and 1965 at its starting height,
 * starting in a random direction and picking a new random speed at each end.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
	private Transform tf;

	private bool isMovingRight;
	private Vector3 leftLimit;
	private Vector3 rightLimit;
	private float speed;
	
	private void Awake()
	{
		tf = transform;
		GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0.4f);
		leftLimit = new Vector3(-1965, tf.position.y, 0);
		rightLimit = new Vector3(1965, tf.position.y, 0);
		SetSpeed();

		// Integer Range(0, 2) excludes 2, so it returns 0 or 1 and each starting direction has
		// even odds.
		if(Random.Range(0, 2) == 0) isMovingRight = true;
		else
		{
			isMovingRight = false;
			tf.Flip(true);
		}

	}
	
	private void Update()
	{
		
		if(isMovingRight)
		{
			tf.position = Vector3.MoveTowards(tf.position, rightLimit, speed * Time.deltaTime);

			// MoveTowards returns the target itself once it is within one frame's step, so this
			// check fires and the object turns.
			if(tf.position == rightLimit)
			{
				SetSpeed();
				isMovingRight = false;
				tf.Flip(true);
			}
		}
		else
		{
			tf.position = Vector3.MoveTowards(tf.position, leftLimit, speed * Time.deltaTime);

			if(tf.position == leftLimit)
			{
				SetSpeed();
				isMovingRight = true;
				tf.Flip(false);
			}
		}

	}

	private void SetSpeed()
	{
		speed = Random.Range(100f, 200f);
	}
	
}
