using UnityEngine;

/// <summary>
/// Button to handle the setting of the chapter when going to Main.unity
/// </summary>
public class ChapterSelectButton : Button
{
    public int chapterNumber;

	private void Start()
	{
		if (!PlayerDataManager.DataManager.IsChapterUnlocked(chapterNumber))
		{
			GetComponent<tk2dSprite>().color = Color.gray;
			collider.enabled = false;
		}
	}
	
	protected override void OnButtonHit()
	{
		PlayerDataManager.CurrentChapter = chapterNumber;
		
		base.OnButtonHit();
	}
}
