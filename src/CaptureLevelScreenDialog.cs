/*
 * Shows a small prompt of camera buttons that hides itself after three seconds or soon after any
 * tap. Pressing a button hides the prompt, shows a camera flash and waits before saving a
 * screenshot PNG. It then polls for the file under persistentDataPath and opens the share dialog
 * once the file exists. All timers run on a CoroutineRunner added to the main camera. isCapturing
 * keeps IsShowing true between hiding the prompt and the share dialog appearing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class CaptureLevelScreenDialog : BaseDialogController 
{

	private const string PREFAB_NAME = "SocialSharingCameraButton";
	private const string SCREENCAP_FILENAME = "ColorZen-ScreenCapture.png";
	
	
	private ShareLevelScreenDialog shareDialog = null;
	private tk2dButton[] screenCapButtons;
	private MonoBehaviour coroutineRunner = null;
	/// <summary>
	/// Set when a camera button is pressed and cleared only after the file poll ends, whether or
	/// not the file was found.
	/// </summary>
	private bool isCapturing = false;

	/// <summary>
	/// True while the prompt is up, and after a tap on its camera until the share dialog it opens is closed.
	/// </summary>
	public bool IsShowing {
		get { return dialogObject != null || isCapturing || CZGui.Instance.getDialogInSceneByName(CZGui.DIALOG_PREFABNAME_SOCIAL_SHARING_DIALOG) != null; }
	}
	
	
	public CaptureLevelScreenDialog() : base(PREFAB_NAME) {
		shareDialog = new ShareLevelScreenDialog(SCREENCAP_FILENAME, "PopUp");
	}


	public override void ShowDialog ()
	{
		// Nothing is shown while the mouse button or a touch is held down.
		if(!Input.GetMouseButton(0)) {
			base.ShowDialog ();
			PauseMenuController.setPauseMenuEnabled(true);
			
			//register for event so that user can tap to dismiss,
			InputHandler.OnInputDownEvent += this.HandleInputHandlerOnInputDownEvent;
			//but register button presses so AFTER user selects a button the dialog dismisses and doesn't capture twice
			int numButtons = dialogObject.transform.childCount;
			// Each child of the dialog root is taken as a tk2dButton and gets the press handler.
			// The array is kept so HideDialog can remove those handlers again.
			screenCapButtons = new tk2dButton[4];
			for (int i = 0; i < numButtons; i++) {
				screenCapButtons[i] = dialogObject.transform.GetChild(i).GetComponent<tk2dButton>();
				screenCapButtons[i].ButtonDownEvent += this.HandleScreenCapButtonPressedEvent;
			}

			// A fresh CoroutineRunner is added to the main camera on each show, and it carries the
			// hide timer, the capture wait and the file poll.
			coroutineRunner = Camera.main.gameObject.AddComponent<CoroutineRunner>();
			coroutineRunner.StartCoroutine(delayedhide(3.0f));
		}
	}

	public override void HideDialog ()
	{
		//stop passive listeners
		base.HideDialog();
		InputHandler.OnInputDownEvent -= this.HandleInputHandlerOnInputDownEvent;
		foreach (tk2dButton but in screenCapButtons) {
			but.ButtonDownEvent -= this.HandleScreenCapButtonPressedEvent;
		}
	}
	
	#region Key press handlers
	
	/// <summary>
	/// Any input cancels the three-second timer and hides after 0.1 s instead. If a camera button
	/// fires within that window, its handler stops this pending hide and captures instead.
	/// </summary>
	private void HandleInputHandlerOnInputDownEvent(object sender, System.EventArgs e) {
		coroutineRunner.StopAllCoroutines();
		coroutineRunner.StartCoroutine(delayedhide(0.1f));

	}
	
	private IEnumerator delayedhide(float delay) {
		yield return new WaitForSeconds(delay);
		HideDialog();
	}
	
	private void HandleScreenCapButtonPressedEvent(tk2dButton source) {
		// isCapturing is set before HideDialog so that IsShowing stays true once the dialog object
		// is gone.
		coroutineRunner.StopAllCoroutines();
		isCapturing = true;
		HideDialog();
		CZGui.Instance.showCameraFlash();
		coroutineRunner.StartCoroutine(WaitThenCaptureScreen());
	}
	
	private IEnumerator WaitThenCaptureScreen() {
		//simulate click
		yield return new WaitForSeconds(0.3f);
		
		//wait before capture
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		//screen capture
		Application.CaptureScreenshot(SCREENCAP_FILENAME);
		
		//wait for file capture
		yield return new WaitForEndOfFrame();
		// The checked path is persistentDataPath plus the same file name that was given to
		// CaptureScreenshot.
		string pathToPhoto = Application.persistentDataPath + "/" + SCREENCAP_FILENAME;
		coroutineRunner.StartCoroutine(shareOnceFileExists(pathToPhoto));
	}
	
	private IEnumerator shareOnceFileExists(string pathToPhoto) {
		// Checks once per frame for up to 100 frames. If the file appears, the loop ends with the
		// counter below 100 and the share dialog opens. Otherwise the counter reaches 100, an
		// error is logged and nothing is shown.
		bool fileExists = false;
		int safetyCounter = 0;
		while (!fileExists && safetyCounter < 100) {
			if (File.Exists(pathToPhoto)) {
				fileExists = true;
			} else {
				safetyCounter++;
				yield return new WaitForEndOfFrame();
			}
		}
		if (safetyCounter == 100) {
			DebugUtils.LogError("safety counter triggered, file likely does not exist");
		} else {
			shareDialog.ShowDialog();
		}
		isCapturing = false;
	}
	
	#endregion
	
	#region Event Handlers
	
	private void HandleOrientationChange(object sender, System.EventArgs e) {
	}
	
	#endregion
}
