/// <summary>
/// Holds a level-completion prompt whose title and caption are localization string ids, resolved on
/// each call through the engine's LocalizationManager, plus a picture URL stored as given.
/// </summary>
public class LevelCompleteTouchpoint
{
	public readonly string title;
	public readonly string caption;
	public readonly string pictureUrl;
	
	public LevelCompleteTouchpoint (string title, string caption, string pictureUrl)
	{
		this.title = title;
		this.caption = caption;
		this.pictureUrl = pictureUrl;
	}
	
	public string GetLocalizedCaption ()
	{
		// Stays empty when the engine or its localization manager is not available, so callers get
		// an empty string rather than the raw id.
		string returnValue = string.Empty;
		
		if (ColorZenGameEngine.Instance != null)
		{
			LocalizationManager localize = ColorZenGameEngine.Instance.LocalizationManager;
			
			if (localize != null)
			{
				returnValue = localize.GetTextForStringId (caption, string.Empty);
			}
		}
		
		return returnValue;
	}
	
	public string GetLocalizedTitle ()
	{
		string returnValue = string.Empty;
		
		if (ColorZenGameEngine.Instance != null)
		{
			LocalizationManager localize = ColorZenGameEngine.Instance.LocalizationManager;
			
			if (localize != null)
			{
				returnValue = localize.GetTextForStringId (title, string.Empty);
			}
		}
		
		return returnValue;
	}
}
