/*
 * Plays looping music and one-shot sound effects through an object created on the first read of
 * Instance, with a child object carrying the effect AudioSource. Update adds the music source's
 * playback time to a beat timer and raises BeatHit each time one beat's length has passed.
 * ChangeMusic sets the tempo and restarts the count. The sound setting sets the music, effect and
 * global listener volumes and is stored in player data under one key. The static play methods do
 * nothing until Instance has been read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[ExecuteInEditMode]
[RequireComponent(typeof(AudioSource))]
/// <summary>
/// The MusicController handles the playback of music and sound effects in the game.
/// It is operated as a singleton persisting between levels, and the singleton can be accessed through the Instance static property.
/// </summary>
public class MusicController : MonoBehaviour
{
	public const string AUDIO_STATE_KEY = "audio_setting";
	
	public AudioSource sfxSource; 
	
	private static MusicController _instance;
	private AudioSource musicSource;
	/// <summary>
	/// Starts at float.MaxValue, so Update raises no beat until ChangeMusic sets a real tempo.
	/// </summary>
	private float secondsPerBeat = float.MaxValue;
	public float bpmTimer;
	
	private float prevTime;
	private long beatCount;
	
	private PaletteManager paletteManager;

	public event System.EventHandler<BeatHitEventArgs> BeatHit;

	[HideInInspector]
	public List<Color> colorList;

	[HideInInspector]
	public List<float> pitchList;

	public static MusicController Instance
	{
		get {
			if (_instance == null)
			{
				GameObject mCGameObject = GameObject.Find("MusicController");
				
				if (mCGameObject == null) {
					mCGameObject = new GameObject("MusicController");
					
					GameObject SFXCGameObject = new GameObject("SFXController");
					
					// Only a newly created object is kept across scene loads, and its child goes
					// with it.
					DontDestroyOnLoad(mCGameObject);
					
					SFXCGameObject.transform.parent = mCGameObject.transform;
				}
					
				GameObject sCGameObject = mCGameObject.transform.FindChild("SFXController").gameObject;
				
				_instance = mCGameObject.AddComponent<MusicController>();
				
				// AddComponent on the line above also adds an AudioSource because of
				// RequireComponent, so this lookup finds it.
				_instance.musicSource = mCGameObject.GetComponent<AudioSource>();
				_instance.musicSource.loop = true;
				
				_instance.sfxSource = sCGameObject.AddComponent<AudioSource>();

				AudioState as_state = (AudioState)CZPlayerData.GetInt(AUDIO_STATE_KEY);
				// Applies the stored setting and writes the same value back.
				_instance.SetAudioState(as_state, true);
			}


			return _instance;
		}
	}

	public void SetAudioState(AudioState state, bool saveStateToPlayerData = true)
	{
		switch (state)
		{
		case AudioState.AUDIO_ON:
			musicSource.volume = 1.0f;
			sfxSource.volume = 1.0f;
			AudioListener.volume = 1.0f;
			break;
		case AudioState.MUSIC_OFF:
			musicSource.volume = 0.0f;
			sfxSource.volume = 1.0f;
			AudioListener.volume = 1.0f;
			break;

		case AudioState.MUTE_ALL:
			musicSource.volume = 0.0f;
			sfxSource.volume = 0.0f;
			AudioListener.volume = 0.0f;
			break;
		}

		if (saveStateToPlayerData)
		{
			CZPlayerData.SetInt(AUDIO_STATE_KEY, (int)state);
		}
	}

	public AudioState GetAudioState()
	{
		return (AudioState)CZPlayerData.GetInt(AUDIO_STATE_KEY);
	}

	
	//For timing our music and our game!
	public float BPM { private get; set; }

	public static bool EDITOR_IsNull()
	{
		return _instance == null;
	}

	void Start()
	{
		musicSource.Play();
	}
	
	void Update()
	{
		// When the clip loops, the playback time drops back near zero and the difference turns
		// negative. Clamping it to zero loses that frame's time instead of moving the timer
		// backwards.
		bpmTimer += Mathf.Max(musicSource.time - prevTime, 0.0f);
		prevTime = musicSource.time;
		
		if (bpmTimer > secondsPerBeat) {
			beatCount++;
					
			if (BeatHit != null)
				BeatHit(this, new BeatHitEventArgs(secondsPerBeat, bpmTimer, beatCount));
			
			// Subtracting keeps the leftover time so beats don't drift: at 0.5 s per beat, a timer
			// of 0.52 raises a beat and keeps 0.02. At most one beat fires per frame.
			bpmTimer = bpmTimer - secondsPerBeat;
		}
	}

	/// <summary>
	/// When called plays the newClip from the beginning in the AudioSource.
	/// </summary>
	/// <param name="newClip">New music clip to play.</param>
	/// <param name="BPM">Beats per minute.</param>
	public void ChangeMusic(AudioClip newClip, float BPM)
	{ 
		// Clips are matched by name, so asking for the track that is already playing does not
		// restart it.
		if (musicSource.clip == null || newClip.name != musicSource.clip.name) { 
			musicSource.clip = newClip;
			
			this.BPM = BPM;
			bpmTimer = 0.0f;
			// Beats per minute become seconds per beat: 120 BPM gives 1 / 2 = 0.5 s.
			secondsPerBeat = 1.0f / (BPM / 60.0f);
			// The start of the new track counts as beat 1, and listeners are told about it right
			// away.
			beatCount = 1;
			
			if (BeatHit != null)
				BeatHit(this, new BeatHitEventArgs(secondsPerBeat, bpmTimer, beatCount));
			
			musicSource.Play();
		}
	}

	/// <summary>
	/// When called plays the sound once in the AudioSource.
	/// </summary>
	/// <param name="sound">Sound to play.</param>
	public static void PlaySoundUnique(AudioClip sound)
	{
		// Skips the sound while the effect source is busy. PlaySound uses PlayOneShot instead, so
		// its sounds overlap.
		if (_instance != null && !_instance.sfxSource.isPlaying)
		{
			_instance.StopAllCoroutines();
			_instance.sfxSource.pitch = 1f;
			_instance.sfxSource.clip = sound;
			_instance.sfxSource.Play();
		}
		
	}

	/// <summary>
	/// When called plays the sound once in the AudioSource.
	/// </summary>
	/// <param name="sound">Sound to play.</param>
	public static void PlaySound(AudioClip sound)
	{
		if (_instance != null)
		{
			_instance.StopAllCoroutines();
			_instance.sfxSource.pitch = 1f;

			_instance.sfxSource.PlayOneShot(sound);
		}
		
	}

	public static void PlayColorPitchedSound(Color colorToCheck)
	{
		if (_instance == null)
		{
			return;	
		}

		
		
		// The PaletteManager found here is cached. While none exists, the scene is searched again
		// on every call.
		if(_instance.paletteManager == null) {
			_instance.paletteManager = FindObjectOfType(typeof(PaletteManager)) as PaletteManager;
		}
		
		if (_instance.paletteManager != null)
		{
			AudioClip colorClip = _instance.paletteManager.getColorCollisionSound(colorToCheck);
			// Plays at whatever pitch the effect source has at the moment.
			_instance.sfxSource.PlayOneShot(colorClip);
		}
	}

	/// <summary>
	/// Waits the given seconds, then sets the effect pitch back to normal.
	/// </summary>
	private IEnumerator ResetPitch(float delay)
	{
		yield return new WaitForSeconds(delay);

		_instance.sfxSource.pitch = 1f;

	}

}
