/*
 * A button that cycles a stored three-value audio setting, shows the icon for the current value
 * and passes that value to MusicController. Awake applies the saved value at startup, and each hit
 * advances it and applies it through the same SetAudioState path.
 */
using UnityEngine;

public class AudioToggle : Button 
{
	public GameObject audioOnIcon;
	public GameObject musicOffIcon;
	public GameObject muteAllIcon;
	
	private GameObject		currentActiveObj = null;
		
	private void Awake () 
	{
		int value = CZPlayerData.GetInt(MusicController.AUDIO_STATE_KEY);
		SetAudioState(value);
	}
	
	/// <summary>
	/// Saves the value first, then hides the old icon before picking and showing the new one, so
	/// only one icon is left active.
	/// </summary>
	private void SetAudioState(int newStateInt)
	{
		// set value in prefs
		CZPlayerData.SetInt(MusicController.AUDIO_STATE_KEY, newStateInt);

		AudioState localNewMusicState;
		localNewMusicState = (AudioState)newStateInt;

		// Kill current state
		if (currentActiveObj != null)
		{
			currentActiveObj.SetActive(false);
		}
		
		switch (localNewMusicState)
		{
			case AudioState.AUDIO_ON:
				currentActiveObj = audioOnIcon;
				break;
			
			case AudioState.MUSIC_OFF:
				currentActiveObj = musicOffIcon;
				break;
			
			case AudioState.MUTE_ALL:
				currentActiveObj = muteAllIcon;
				break;
		}

		MusicController.Instance.SetAudioState(localNewMusicState, true);

		if (currentActiveObj != null)
		{		
			currentActiveObj.SetActive(true);
		}
	}

	protected override void OnButtonHit()
	{
		int value = CZPlayerData.GetInt(MusicController.AUDIO_STATE_KEY);
		// Wraps 0, 1, 2 back to 0, so a stored 2 becomes (2 + 1) % 3 = 0.
		value = (value + 1) % 3;
		SetAudioState(value);	
		
		if(StatLogger.getInstance() != null)
			StatLogger.getInstance().logButtonPressed(gameObject.name);
	}
}
