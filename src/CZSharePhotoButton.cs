/*
 * Shares a saved screenshot to one social network, with shareToFacebook taking priority over
 * shareToTwitter. sharePhoto stores the file path and action source, then either reads the file's
 * bytes and posts them with onFBPostComplete as the callback, or posts a status update with the
 * image, logging in first if needed so the login handler makes the post. Each completion handler,
 * unless the post failed, swaps the sprite to its _Clicked variant, shows the Done button, logs the
 * share with platform, source and scene name, and fires achievements. Awake hides the Done button,
 * OnEnable subscribes the handlers, and OnDisable removes them. Only the button that started a
 * Twitter share posts after the login and handles the finished request.
 */
using System;
using UnityEngine;

public class CZSharePhotoButton : CZButton
{
	public const string PHOTO_ACTION_SOURCE_PAUSE_MENU = "PauseMenu";
	public const string PHOTO_ACTION_SOURCE_POPUP = "PopUp";
	public const string PHOTO_SHARE_PLATFORM_FACEBOOK = "Facebook";
	public const string PHOTO_SHARE_PLATFORM_TWITTER = "Twitter";
	private const string DONE_BUTTON_OBJECT = "DoneButton";

	public bool hasBeenPressedAlready = false;
	public bool shareToFacebook = false;
	public bool shareToTwitter = false;
	public string photoMessage;

	/// <summary>
	/// Set by sharePhoto and read later by the completion handlers, so sharePhoto must run before
	/// any post completes.
	/// </summary>
	private string photoFilePath;
	private string sourceOfPhotoAction;
	private bool sharingToTwitter;

	/// <summary>
	/// The Done button that the first share button's Awake hid; an inactive object can't be found
	/// by name.
	/// </summary>
	private static GameObject hiddenDoneButton;

	public event Action<string, object> onFBPostComplete;

	private void Awake()
	{
		deactivateDoneButton();
	}

	private void OnEnable()
	{
		onFBPostComplete += HandleFBPostComplete;
		TwitterManager.loginSucceededEvent += HandleTwitterManagerloginSucceededEvent;
		TwitterManager.requestDidFinishEvent += HandleTwitterManagerRequestDidFinishEvent;
	}

	private void OnDisable()
	{
		onFBPostComplete -= HandleFBPostComplete;
		TwitterManager.loginSucceededEvent -= HandleTwitterManagerloginSucceededEvent;
		TwitterManager.requestDidFinishEvent -= HandleTwitterManagerRequestDidFinishEvent;
	}

	public void sharePhoto(string pathToPhoto, string actionSource)
	{
		photoFilePath = pathToPhoto;
		sourceOfPhotoAction = actionSource;
		// If neither flag is set, nothing is posted and the Done button stays hidden.
		if (shareToFacebook)
		{
			SharePhotoToFacebook();
		}
		else if (shareToTwitter)
		{
			SharePhotoToTwitter();
		}
	}

	protected override void OnButtonPressed()
	{
	}

	private void SharePhotoToTwitter()
	{
		sharingToTwitter = true;
		if (TwitterCombo.isLoggedIn())
		{
			TwitterCombo.postStatusUpdate(photoMessage, photoFilePath);
		}
		else
		{
			// When not logged in, the post is deferred until
			// HandleTwitterManagerloginSucceededEvent runs and uses the stored message and path.
			TwitterCombo.init(TwitterWrapper.retrieveConsumerKey(), TwitterWrapper.retrieveConsumerSecret());
			TwitterCombo.showLoginDialog();
		}
	}

	private void SharePhotoToFacebook()
	{
		byte[] pictureInBytes = System.IO.File.ReadAllBytes(photoFilePath);
		Facebook.instance.postImage(pictureInBytes, photoMessage, onFBPostComplete);
	}

	private void HandleFBPostComplete(string exception, object additionalInfo)
	{
		if (exception != null)
		{
			return;
		}
		changeIconToCompleted();
		activateDoneButton();

		StatLogger.getInstance().logSuccessfulPhotoShareEvent(PHOTO_SHARE_PLATFORM_FACEBOOK, sourceOfPhotoAction, Application.loadedLevelName);

		ColorZenGameEngine.Instance.AchievementManager.FirePostedPhoto();
	}

	private void HandleTwitterManagerloginSucceededEvent(string username)
	{
		if (!sharingToTwitter)
		{
			return;
		}
		if (TwitterCombo.isLoggedIn())
		{
			TwitterCombo.postStatusUpdate(photoMessage, photoFilePath);
		}
		else
		{
			DebugUtils.LogError("Thought we were logged in but are not, aborting");
		}
	}

	/// <summary>
	/// Runs when a TwitterManager request finishes and marks this button's share as done.
	/// </summary>
	private void HandleTwitterManagerRequestDidFinishEvent(object result)
	{
		if (!sharingToTwitter)
		{
			return;
		}
		sharingToTwitter = false;
		changeIconToCompleted();
		activateDoneButton();

		StatLogger.getInstance().logSuccessfulPhotoShareEvent(PHOTO_SHARE_PLATFORM_TWITTER, sourceOfPhotoAction, Application.loadedLevelName);

		ColorZenGameEngine.Instance.AchievementManager.FirePostedToTwitter();
		ColorZenGameEngine.Instance.AchievementManager.FirePostedPhoto();
	}

	private void changeIconToCompleted()
	{
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		string spriteName = sprite.CurrentSprite.name;
		// For example, a sprite named Share becomes Share_Clicked, so the collection needs a
		// sprite with that suffixed name.
		if (!spriteName.EndsWith("_Clicked"))
		{
			spriteName += "_Clicked";
		}
		sprite.SetSprite(spriteName);
	}

	private void activateDoneButton()
	{
		// If no object with this name is found, nothing happens.
		GameObject doneButton = hiddenDoneButton ? hiddenDoneButton : GameObject.Find(DONE_BUTTON_OBJECT);
		if (doneButton)
		{
			doneButton.SetActive(true);
		}
	}

	private void deactivateDoneButton()
	{
		GameObject doneButton = GameObject.Find(DONE_BUTTON_OBJECT);
		if (doneButton)
		{
			hiddenDoneButton = doneButton;
			doneButton.SetActive(false);
		}
	}
}
