/// <summary>
/// Names five game events, from the home screen to a reward ad response.
/// </summary>
public enum NueEvent
{
	HOME_SCREEN,
	PLAY_BUTTON_CLICKED,
	CLASSIC_CHAPTER_CLICKED,
	FIRST_LEVEL_CLICKED,
	REWARD_AD_RESPONDED_TO
}
