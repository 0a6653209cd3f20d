/*
 * Bobs the object up and down forever. Float and Sink hand off to each other, each moving at speed
 * units per second for about 1/rate seconds (for example 2 s at rate 0.5). Float picks a new rate
 * each time it runs.
 */
using UnityEngine;
using System.Collections;

public class Cloud : MonoBehaviour
{
	private Transform tf;
	private float r;
	private float rate;
	private float speed;
	
	void Awake()
	{
		tf = transform;
		speed = 2f;
	}

	void Start ()
	{
		// The integer Range excludes the upper bound, so this is 0 or 1 with even odds. Sink does
		// not set rate, so it is chosen here before Sink starts.
		if(Random.Range(0,2) == 0)
		{
			StartCoroutine(Float());
		}
		else
		{
			rate = Random.Range (0.5f, 0.6f);
			StartCoroutine(Sink ());
		}
	}

	IEnumerator Float ()
	{
		rate = Random.Range (0.5f, 0.6f);
		r = 0f;
		while(r < 1f)
		{
			tf.position += Vector3.up * speed * Time.deltaTime;
			yield return null;
			r += Time.deltaTime * rate;
		}
		StartCoroutine(Sink ());
	}
	
	IEnumerator Sink ()
	{
		r = 0f;
		while(r < 1f)
		{
			tf.position += Vector3.down * speed * Time.deltaTime;
			yield return null;
			r += Time.deltaTime * rate;
		}
		StartCoroutine (Float ());
	}
}
