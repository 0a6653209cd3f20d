/*
 * Plays sound effects through one AudioSource on this object, reached by other scripts through the
 * static singleton. Most methods fire a single clip with PlayOneShot, some at a reduced volume
 * scale. Methods taking a floor play only when the player's current floor matches, so events on
 * other floors stay silent. Bird sounds are skipped at night, and a low-pass filter can be toggled
 * to muffle everything.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it is unset until this object wakes, and a later instance would
	/// replace the first.
	/// </summary>
	public static AudioManager singleton;
	
	/// <summary>
	/// Both components must sit on this GameObject, since Awake fetches them with GetComponent.
	/// </summary>
	private AudioSource audioSource;
	private AudioLowPassFilter audioLPF;
	
	public AudioClip coverDrop;
	public AudioClip coverSlap;
	public AudioClip coverHide;
	public AudioClip dropCigarette;
	public AudioClip dropLetter;
	public AudioClip elevatorClose;
	public AudioClip elevatorDing;
	public AudioClip elevatorOpen;
	public AudioClip receptionBell;
	public AudioClip stair;
	public AudioClip notebook;
	public AudioClip pencil;
	public AudioClip cigToke;
	public AudioClip cigExhale;
	public AudioClip bee1;
	public AudioClip bee2;
	public AudioClip cashRegister;
	public AudioClip teeter;
	public AudioClip topple;
	
	public AudioClip[] birdSounds = new AudioClip[10];
	
	void Awake()
	{
		singleton = this;
		audioSource = GetComponent<AudioSource>();
		audioLPF = GetComponent<AudioLowPassFilter>();
	}
	
	public void TriggerMuffle(bool toMuffle)
	{
		audioLPF.enabled = toMuffle;
	}
	
	public void PlayTeeter(int floor)
	{
		// The clip plays only if the player is on the floor passed in; for example, a teeter on
		// floor 3 is heard only while currentFloor is 3.
		if(PlayerController.singleton.currentFloor == floor)
		{
			audioSource.PlayOneShot(teeter);	
		}
	}
	
	public void PlayTopple(int floor)
	{
		if(PlayerController.singleton.currentFloor == floor)
		{
			audioSource.PlayOneShot(topple, 0.2f);	
		}
	}
		
    public void PlayCoverDrop()
	{
		audioSource.PlayOneShot(coverDrop);
	}
	
	public void PlayCoverDrop(int floor)
	{
		if(PlayerController.singleton.currentFloor == floor)
		{
			audioSource.PlayOneShot(coverDrop);
		}
	}
	
	public void PlayCoverHide()
	{
		audioSource.PlayOneShot(coverHide);
	}
	
	public void PlayCoverSlap()
	{
		audioSource.PlayOneShot(coverSlap);
	}
	
	public void PlayDropCigarette()
	{
		audioSource.PlayOneShot(dropCigarette);
	}
	
	public void PlayDropLetter()
	{
		audioSource.PlayOneShot(dropLetter);
	}
	
	public void PlayElevatorClose(int floor)
	{
		if(PlayerController.singleton.currentFloor == floor)
		{
			audioSource.PlayOneShot(elevatorClose);
		}
	}
	
	public void PlayElevatorDing(int floor)
	{
		if(PlayerController.singleton.currentFloor == floor)
		{
			audioSource.PlayOneShot(elevatorDing, 0.8f);
		}
	}
	
	public void PlayElevatorOpen(int floor)
	{
		if(PlayerController.singleton.currentFloor == floor)
		{
			audioSource.PlayOneShot(elevatorOpen);
		}
	}
	
	public void PlayReceptionBell()
	{
		audioSource.PlayOneShot(receptionBell, 0.25f);
	}
	
	public void PlayStair()
	{
		audioSource.PlayOneShot(stair);
	}
	
	public void PlayNotebook()
	{
		audioSource.PlayOneShot(notebook);
	}

	public void PlayPencil()
	{
		audioSource.PlayOneShot(pencil);
	}
	
	public void PlayCigToke()
	{
		audioSource.PlayOneShot(cigToke, 0.08f);
	}
	
	public void PlayCigExhale()
	{
		audioSource.PlayOneShot(cigExhale, 0.4f);
	}
	
	public void PlayBee1()
	{
		audioSource.PlayOneShot(bee1);
	}

	public void PlayBee2()
	{
		audioSource.PlayOneShot(bee2);
	}

	public void PlayCashRegister()
	{
		audioSource.PlayOneShot(cashRegister);
	}
	
	public void PlayBirdSounds()
	{
		if(!HotelManager.singleton.isNightTime)
		{
			// Random.Range with ints excludes the upper bound, so with 10 clips the index runs 0
			// to 9; an empty array would make this index throw.
			audioSource.PlayOneShot(birdSounds[Random.Range(0,birdSounds.Length)]);
		}
	}
	
	/// <summary>
	/// Run it with StartCoroutine. Five chirps land at about 0.7, 1.1, 1.5, 1.9 and 2.3 seconds,
	/// and each rechecks night time, so later chirps can be skipped.
	/// </summary>
	public IEnumerator PlayBirdMorningSounds()
	{
		yield return new WaitForSeconds(0.7f);
		PlayBirdSounds();
		yield return new WaitForSeconds(0.4f);
		PlayBirdSounds();
		yield return new WaitForSeconds(0.4f);
		PlayBirdSounds();
		yield return new WaitForSeconds(0.4f);
		PlayBirdSounds();
		yield return new WaitForSeconds(0.4f);
		PlayBirdSounds();
	}
}
