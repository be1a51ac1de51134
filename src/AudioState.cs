/// <summary>
/// An enum for managing the audio state of our game.
/// </summary>
public enum AudioState
{
	/// <summary>
	/// This is the first member, so it is the zero value that a new AudioState field holds.
	/// </summary>
	AUDIO_ON,
	MUSIC_OFF,
	MUTE_ALL
}
