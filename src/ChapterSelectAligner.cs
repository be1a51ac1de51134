/*
 * Scrolls the chapter list so the chapter pack the player should return to sits at the list's
 * snapper. Awake finds the chapter controllers and the scrollable list and subscribes to the
 * list's initialization event, which the list raises at the end of its own Start, so it must be
 * attached before then; OnDestroy detaches it.
 */
using DaltaRa.Diagnostics;
using UnityEngine;

public class ChapterSelectAligner : MonoBehaviour
{
	private ChapterParentController[] chapterList;
	private ScrollableList scrollingList;

	void Awake()
	{
		this.Initialize();
	}

	void OnDestroy()
	{
		this.Shutdown();
	}

	void Initialize()
	{
		this.chapterList = FindObjectsOfType( typeof( ChapterParentController ) ) as ChapterParentController[];
		this.scrollingList = FindObjectOfType( typeof( ScrollableList ) ) as ScrollableList;

		if( this.chapterList != null && this.scrollingList != null )
		{
			this.scrollingList.OnListInitialized += this.SnapToChapter;
		}
		else
		{
			DebugUtils.LogError( "[ChapterSelectAligner] - Can't snap to previous chapter. Could not find parent controllers or a scrollable list." );
		}
	}

	void Shutdown()
	{
		if( this.scrollingList != null )
		{
			this.scrollingList.OnListInitialized -= this.SnapToChapter;
		}
	}

	void SnapToChapter()
	{
		string chapterToOrientOn = PlayerDataManager.getChapterScreenPackToOrientOn();
		// An empty value or "CLASSIC" leaves the list where it is; otherwise matching ignores case
		// and stops at the first matching chapter.
		if( !string.IsNullOrEmpty( chapterToOrientOn ) && chapterToOrientOn != "CLASSIC" )
		{
			for( int i = 0; i < chapterList.Length; ++i )
			{
				if( this.chapterList[i].chapterPackIdentifier.ToLower() == chapterToOrientOn.ToLower() )
				{
					this.scrollingList.SnapToObject( this.chapterList[i].gameObject );
					break;
				}
			}
		}
	}
}
