/*
 * Shows the sharing dialog for a saved screenshot. Each CZSharePhotoButton in it gets a press
 * handler that shares the file at persistentDataPath plus the file name, tagged with the action
 * source given to the constructor. CaptureLevelScreenDialog, for example, passes "PopUp".
 */
using UnityEngine;

public class ShareLevelScreenDialog : BaseDialogController {
	#region Private Member Variables
	private string screenshotFilename = null;
	private string photoShareActionSource = null;
	
	#endregion

	#region Unity Lifecycle
	
	public ShareLevelScreenDialog(string _screenshotFilename, string actionSource) : base(CZGui.DIALOG_PREFABNAME_SOCIAL_SHARING_DIALOG) {
		screenshotFilename = _screenshotFilename;
		photoShareActionSource = actionSource;
	}

	#endregion
	
	#region IDialog Implementation
	
	public override void ShowDialog() {
		base.ShowDialog();
		CZSharePhotoButton[] pressableShareButtons = dialogObject.GetComponentsInChildren<CZSharePhotoButton>();
		for (int i = 0; i < pressableShareButtons.Length; i++) {
			pressableShareButtons[i].ButtonPressedEvent += this.HandleButtonPressedEvent;
		}
	}

	private void HandleButtonPressedEvent (tk2dButton source)
	{
		CZSharePhotoButton castSource = source as CZSharePhotoButton;
		// The hasBeenPressedAlready flag lets each button share only once, however often it is
		// pressed.
		if (!castSource.hasBeenPressedAlready) {
			string screenshotPath = Application.persistentDataPath + "/" + screenshotFilename;
			castSource.sharePhoto(screenshotPath, photoShareActionSource);
			castSource.hasBeenPressedAlready = true;
		}
	}
	#endregion
}
