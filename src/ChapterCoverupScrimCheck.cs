/*
 * A scrim over a chapter that decides in Start, from ownership, whether to hide itself. For the
 * CLASSIC pack it hides once the chapter is owned. For other packs it stays visible only while the
 * pack's first level is owned and the chapter is not.
 */
using UnityEngine;

public class ChapterCoverupScrimCheck : MonoBehaviour 
{
	public int chapterId = -1;
	// Use this for initialization
	void Awake () 
	{	
	}
	
	void Start ()
	{
		determineVisiblityOfThis();
	}
	
	private void determineVisiblityOfThis()
	{
		LevelPackData testData = LevelPackDataManager.GetLevelPackDataByChapterPrefix(chapterId.ToString());
		
		if (testData.ID == LevelPackIdentifier.CLASSIC)
		{
			if (PlayerDataManager.DataManager.IsChapterOwned(chapterId))
			{
				// turn off immediately
				gameObject.SetActive(false);
			}
			
		}
		else
		{
			if (PlayerDataManager.DataManager.IsLevelOwned(testData.getFirstLevelInPack()))
			{
				if (PlayerDataManager.DataManager.IsChapterOwned(chapterId))
				{
					// turn off immediately
					gameObject.SetActive(false);
				}
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
	void OnDestroy()
	{	
	}
	
}
