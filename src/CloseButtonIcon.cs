/*
 * Closes a dialog or menu when pressed. It re-enables any PauseMenuController, then destroys
 * m_kKillThisGameObject and any SkipPurchaseDialog, or only deactivates the target when
 * isDestroyed is false. Depending on flags and the closed object's name, it then spawns the fail
 * scrim, unpauses, re-enables the pause menu or signals the step sequence.
 */
using System;
using UnityEngine;

public class CloseButtonIcon : MonoBehaviour {
	public GameObject m_kKillThisGameObject ;
	/// <summary>
	/// Reset to false in Awake and changed only through setOpenFailScreenOnClose.
	/// </summary>
	private bool openFailScreenOnClose ;
	public bool signalStepEnd = false;
	public bool isDestroyed = true;

	/// <summary>
	/// Raised after each close with the object closed.
	/// </summary>
	public static event Action<GameObject> OnCloseButtonPressed;
	
	void Awake () {
		this.openFailScreenOnClose = false ;
	}
	
	void Start() {
	}
	
	void OnDestroy(){
	}
	
	public void onButtonDown() {
		PauseMenuController pauseMenuController = FindObjectOfType( typeof( PauseMenuController ) ) as PauseMenuController ;
		GameObject skipPurchaseDialogObject = GameObject.Find( "SkipPurchaseDialog" ) ;

		if ( pauseMenuController != null ) {
			pauseMenuController.enabled = true ;
		} // end if 

		if ( isDestroyed ) {

			if ( skipPurchaseDialogObject != null ) {
				Destroy( skipPurchaseDialogObject ) ;
			}   // end if

			Destroy( m_kKillThisGameObject ) ;
		} else {
			m_kKillThisGameObject.SetActive( false ) ;
		}

		if ( openFailScreenOnClose )
		{
			ShapeManager shapeManager = FindObjectOfType( typeof( ShapeManager ) ) as ShapeManager ;
			if ( shapeManager != null ) {
				shapeManager.SpawnFailScrim() ;
			}

		} // end if
		
		// The name can still be read after Destroy because Unity delays destruction until the end
		// of the frame.
		if ( m_kKillThisGameObject.name == "PauseMenu" ) {
			PauseMenuController.unpauseGame() ;
		} // end if

		if ( m_kKillThisGameObject.name == "SocialSharingDialog(Clone)" || m_kKillThisGameObject.name == "SocialSharingDialog" ) {
			PauseMenuController.setPauseMenuEnabled( true ) ;
		}

		// If in a level and closing the win screen, kick off the retentionline
		if( Application.loadedLevelName.Contains("-") && signalStepEnd )
		{
			ColorZenGameEngine.Instance.SequenceStateMachine.signalStepEnd(null);
		}

		if ( OnCloseButtonPressed != null ) {
			OnCloseButtonPressed( m_kKillThisGameObject ) ;
		}
		
	} // end onButtonDown
	
	/// <summary>
	/// Must be called before the press to have any effect on that close.
	/// </summary>
	public void setOpenFailScreenOnClose( bool shouldOpenFail ) {
		openFailScreenOnClose = shouldOpenFail ;
	}// end setOpenFailScreenOnClose
	
	
} // end CloseButtonIcon
