/*
 * Loops a white flash on this object's material: fade in from Config.TRANSPARENT_COLOR, hold 0.4
 * s, fade out, pause 0.2 s, then start again.
 */
using UnityEngine;
using System.Collections;

public class Flash : MonoBehaviour
{
	private Renderer thisRenderer;

	void Awake()
	{
		thisRenderer = GetComponent<Renderer>();
	}
	
	void Start()
	{
		StartCoroutine(FlashEffect());
	}
	
	IEnumerator FlashEffect()
	{
		//fade in
		float r = 0f;
		while(r<1f)
		{
			thisRenderer.material.color = Color.Lerp(Config.TRANSPARENT_COLOR, Color.white, r);
			yield return null;
			// Dividing by 2 makes r reach 1 after about 2 seconds, e.g. about 120 frames at 60
			// fps.
			r+=Time.deltaTime/2f;
		}
		//wait
		yield return new WaitForSeconds(0.4f);
		//fade out
		r = 0f;
		while(r<1f)
		{
			thisRenderer.material.color = Color.Lerp(Color.white, Config.TRANSPARENT_COLOR, r);
			yield return null;
			r+=Time.deltaTime/2f;
		}
		thisRenderer.material.color = Config.TRANSPARENT_COLOR;
		//wait
		yield return new WaitForSeconds(0.2f);
		//restart
		StartCoroutine(FlashEffect());
	}
}
