/*
 * At Start, subscribes to every tk2dButton under this object if listening applies, then logs
 * eventName through StatLogger on each press.
 */
using UnityEngine;

public class SamsungChapterButtonTracker : MonoBehaviour
{
	private const string defaultName = "PROMO_CHAPTER_PRESSED";
	
	public bool forceListen = false;
	public string eventName = defaultName;
	public LevelPackIdentifier packId = LevelPackIdentifier.REFLECTION;
	
	private void Start()
	{
		if(shouldListenForPress())
		{
			// Children are collected only once, so buttons added after Start are never subscribed.
			tk2dButton[] buttons = GetComponentsInChildren<tk2dButton>();
			foreach(tk2dButton btn in buttons)
				btn.ButtonPressedEvent += HandleBtnButtonPressedEvent;
		}
	}
	
	private bool shouldListenForPress()
	{
		bool shouldListen = false;
		
		LevelPackData pack = LevelPackDataManager.GetLevelPackDataByChapterPrefix(PlayerDataManager.CurrentChapter.ToString());
		// The pack lookup above runs even when forceListen is true.
		shouldListen = forceListen || pack.ID == packId;
				
		return shouldListen;
	}
	
	private void HandleBtnButtonPressedEvent(tk2dButton source)
	{
		StatLogger.getInstance().logSamsungEngagement(eventName);
	}
}
