/*
 * Relays four sound cues to AudioManager, each played only while canListen is true. Awake sets it
 * false, so all stay silent until it is set.
 */
using UnityEngine;

public class RoomSounds : MonoBehaviour
{
	[HideInInspector]
	public bool canListen;

	void Awake()
	{
		canListen = false;
	}

	void PlayCigToke()
	{
		if(canListen){ AudioManager.singleton.PlayCigToke(); }
	}

	void PlayBee2()
	{
		if(canListen){ AudioManager.singleton.PlayBee2(); }
	}

	void ThudLight()
	{
		if(canListen){ AudioManager.singleton.PlayDropLetter(); }
	}

	void ThudLoud()
	{
		if(canListen){ AudioManager.singleton.PlayCoverSlap(); }
	}
}
