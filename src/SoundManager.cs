/*
 * Plays footsteps, the vacuum motor and pickup sounds through a singleton that persists across
 * scenes. Footsteps loop random clips at random pitch until a stop flag is raised. The vacuum
 * plays power-up, loop and power-down, and a stop flag can cut it short. Each pickup sound gets
 * its own temporary AudioSource, and flags keep a second footstep or vacuum coroutine from
 * starting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource walkAudioSorce;
    public AudioSource vacuumAudioSorce;
    public static SoundManager instance;


    public float lowPitchRange = .95f;              //The lowest a sound effect will be randomly pitched.
    public float highPitchRange = 1.05f;            //The highest a sound effect will be randomly pitched.

    public ParticleSystem spark;

    //Sounds
    public AudioClip currentlyPlayingFootstep;

    bool playingFootStep = false;
    bool stopPlayingFootStep = false;

    public AudioClip Footstep_Wood_01;
    public AudioClip Footstep_Wood_02;
    public AudioClip Footstep_Wood_03;
    public AudioClip Footstep_Wood_04;
    public AudioClip Footstep_Carpet_01;
    public AudioClip Footstep_Carpet_02;
    public AudioClip Footstep_Carpet_03;
    public AudioClip Footstep_Carpet_04;

    bool onWood = true;

    public AudioClip Blow_Loop_Vaccum;
    public AudioClip Blow_Vaccum;
    public AudioClip Loop_Vaccum;
    public AudioClip Object_In_High;
    public AudioClip Object_In_Low;
    public AudioClip Object_In_Mid;
    public AudioClip Power_Down_Vaccum;
    public AudioClip Power_Up_Vaccum;
    public AudioClip Swallow;

	private void Awake()
	{
		// The first instance becomes the shared one, and any later copy destroys its object.
		if(instance == null)
		{
      instance = this;
		} else if (instance != this)
		{
      Destroy(gameObject);
		}

      DontDestroyOnLoad(gameObject);
	}

	public void PlayFootStepVoid()
  {
    // A stop request left from an idle period makes the next coroutine exit at once and clear both
    // flags, so steps begin on the following call.
    if (!playingFootStep)
    StartCoroutine(PlayFootStep());
  }

  public void StopFootStep()
  {
    stopPlayingFootStep = true;
  }

  public IEnumerator PlayFootStep()
  {
    // The stop flag is checked only between clips, so a step already playing finishes.
    while (!stopPlayingFootStep)
    {

      AudioClip[] audioArray = new AudioClip[] { Footstep_Wood_01, Footstep_Wood_02, Footstep_Wood_03, Footstep_Wood_04,
      Footstep_Carpet_01, Footstep_Carpet_02, Footstep_Carpet_03, Footstep_Carpet_04 };

      // The first four clips are the wood ones; integer Random.Range excludes its upper bound, so
      // wood picks indices 0 to 3.
      int rndAudio = (onWood)? Random.Range(0,4): Random.Range(4, 7);
      float randomPitch = Random.Range(lowPitchRange, highPitchRange);    //Choose a random pitch to play back our clip at between our high and low pitch ranges.

      walkAudioSorce.pitch = randomPitch;
      walkAudioSorce.clip = audioArray[rndAudio];
      walkAudioSorce.Play();
      playingFootStep = true;

      yield return new WaitForSeconds(walkAudioSorce.clip.length);
    }

    stopPlayingFootStep = false;
    playingFootStep = false;
  }

  bool vacuumIsPlaying = false;
  bool vacuumStopTrigger = false;
  public void PlayVacuum()
  {
    if (!vacuumIsPlaying)
      StartCoroutine(PlayVacuumSound());
  }

  public void StopVacuum()
  {
    vacuumStopTrigger = true;
  }

  bool playShoot = false;
  public void PlayShootSound()
  {
    // The blow clip plays only while no vacuum sequence is running, so it never interrupts the
    // motor sound.
    if (!vacuumIsPlaying)
    {
      vacuumAudioSorce.clip = Blow_Vaccum;
      vacuumAudioSorce.Play();
    }
  }

  public IEnumerator PlayVacuumSound()
  {
    // Wait a while
    vacuumIsPlaying = true;
    vacuumAudioSorce.clip = Power_Up_Vaccum;
    vacuumAudioSorce.Play();
    vacuumAudioSorce.loop = false;

    // Real time is unaffected by Time.timeScale; a stop request during power-up cuts the clip and
    // skips the loop.
    float vacuumDuration = Time.realtimeSinceStartup + vacuumAudioSorce.clip.length;

    while (Time.realtimeSinceStartup < vacuumDuration)
    {
      if (vacuumStopTrigger)
      {
        vacuumAudioSorce.Stop();
        break;
      }

      yield return new WaitForFixedUpdate();
    }

    // if it isn't stoped, then play idle
    if(!vacuumStopTrigger)
    {
      vacuumAudioSorce.clip = Loop_Vaccum;
      vacuumAudioSorce.Play();
      vacuumAudioSorce.loop = true;

      while (!vacuumStopTrigger)
      {
        yield return new WaitForFixedUpdate();
      }

      vacuumAudioSorce.loop = false;
      vacuumAudioSorce.Stop();

    }

    // End
    vacuumAudioSorce.clip = Power_Down_Vaccum;
    vacuumAudioSorce.Play();
    vacuumAudioSorce.loop = false;

    // A stop requested while idle stays set, so the next sequence stops at its first check and
    // goes straight to power-down.
    vacuumStopTrigger = false;
    vacuumIsPlaying = false;


  }

  // Sucks object
  public void PlaySuckSound()
  {
    // High appears three times, mid twice and low once, giving chances of 1/2, 1/3 and 1/6.
    AudioClip[] audioArray = new AudioClip[] { Object_In_High, Object_In_High, Object_In_High, Object_In_Mid, Object_In_Mid, Object_In_Low };

    int rndAudio = Random.Range(0, audioArray.Length);
    float randomPitch = Random.Range(lowPitchRange, highPitchRange);    //Choose a random pitch to play back our clip at between our high and low pitch ranges.

		spark.Emit(1);
		// A separate source per pickup lets overlapping sounds play together, and it is destroyed
		// once the clip's length has passed.
		AudioSource suckAudioSource = gameObject.AddComponent<AudioSource>();
		suckAudioSource.pitch = randomPitch;
    suckAudioSource.clip = audioArray[rndAudio];
		suckAudioSource.Play();

		Destroy(suckAudioSource, suckAudioSource.clip.length);
	}
}
