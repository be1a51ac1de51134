using System;
using UnityEngine;

/// <summary>
/// Handles application input including mouse and Android hard buttons.
/// </summary>
public class InputHandler : MonoBehaviour
{
    public static event EventHandler<EventArgs> OnInputDownEvent;

	#region scene states
	
	private const string SCENE_STATE_HOME = "Home";
	private const string SCENE_STATE_STORE = "Store";
	private const string SCENE_STATE_HELP = "Help";
	private const string SCENE_STATE_SOCIAL = "SocialScene";
	private const string SCENE_STATE_CHAPTER_SELECT = "LevelPackUI";
	private const string SCENE_STATE_CREDITS = "Credits";
	private const string SCENE_STATE_PAUSE_MENU = "PauseMenu";
	private const string SCENE_STATE_SAMPLE_LEVEL_SELECT = "SampleLevelSelect";
	private const string SCENE_STATE_LEVEL_SELECT = "LevelSelectScene";
	private const string SCENE_STATE_PLAY_SCREEN = "PlayScreen";
	private const string SCENE_STATE_PHOTO_SHARE_MENU = "PhotoShareMenu";
	#endregion

	[SerializeField]
	public float dragVelocityModifier = 6;
	[SerializeField]
	public float maxReleaseVelocity = 3;
	[SerializeField]
	public float minStopVelocity = 2;
	[SerializeField]
	public float shapeGrabRadius = 2;
	[SerializeField]
	public float threeTapDelay = 0.15f;
	[SerializeField]
	public float shieldTapDelay = 0.33f;
	private Vector3 touchOffsetPos = Vector2.zero;
	
	public float dragSpeed = 0.001f; //Modify this to adjust cursor speed
	public bool dragScrollCamera;
	private Vector3 dragOrigin;
	
	private Shape currentShape = null;
	private float shieldDoubleTapTimer = 0;
	private bool shieldTapTimerStarted = false;
	private Shape shieldCurrentShape = null;
	private PauseMenuController pauseController = null;
	
	void Start ()
	{
		Input.multiTouchEnabled = false;
		this.pauseController = FindObjectOfType(typeof(PauseMenuController)) as PauseMenuController;
	}
	
	/// <summary>
	/// Monitors input and Android back button presses.
	/// </summary>
	void Update ()
	{
		ProcessMouseEvents();
		
		ProcessAndroidKeys();
		
		if(shieldTapTimerStarted) {
			shieldDoubleTapTimer += Time.deltaTime;
			
			if(shieldDoubleTapTimer > shieldTapDelay) {
				StopShieldTapTimer();
			}
		}
        if (this.dragScrollCamera)
        {
            if (Input.GetMouseButtonDown(0))
            {
                this.dragOrigin = Input.mousePosition;
                return;
            }

            if (!Input.GetMouseButton(0)) return;
            Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - dragOrigin);      
            Vector3 move = new Vector3(pos.x * dragSpeed, 0, pos.y * dragSpeed);
            Camera.main.transform.Translate(move, Space.World);
        }
	}
	
	/// <summary>
	/// Monitors whether to drag the current shape based on 2 fingers or single mouse
	/// </summary>
    private void FixedUpdate()
    {
        if (currentShape != null && currentShape.rigidbody != null)
        {
            Vector3 finalMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);					
		    Vector3 touchDelta = finalMousePosition - (currentShape.transform.position + touchOffsetPos);
		    Vector2 velocity = (Vector2)touchDelta;
			
		    velocity *= dragVelocityModifier;
			
		    currentShape.UpdateShapeVelocity(velocity, false);
						
		    // Mouse SpringJoint
		    SpringJoint sj = currentShape.gameObject.GetComponent<SpringJoint>();
						
		    if(sj!=null) {
		   	    finalMousePosition.z = currentShape.transform.position.z;
		        sj.anchor = finalMousePosition;
				currentShape.transform.position = finalMousePosition;
		    }
			
		
			float velocityXMagnitude = Math.Abs(velocity.x);
			float velocityYMagnitude = Math.Abs(velocity.y);
			
			if(velocityXMagnitude > 1 || velocityYMagnitude > 1) {
				if(shieldTapTimerStarted) {
					StopShieldTapTimer();
				}
			}
		
		}
	}
	
	/// <summary>
	/// Monitors for mouse up or down events and routes accordingly.
	/// </summary>
	private void ProcessMouseEvents ()
	{
		if(Input.GetMouseButtonDown (0)) {
			OnInputDown(Input.mousePosition);

		
			//raise inputdown event
			
			if (OnInputDownEvent != null) {
            	// notify
            	OnInputDownEvent(this, EventArgs.Empty);
            }
		}
					
		if(Input.GetMouseButtonUp (0)) {
			OnInputUp();
		}
	}
	
	private void StopShieldTapTimer ()
	{
		shieldTapTimerStarted = false;
		shieldDoubleTapTimer = 0;
		shieldCurrentShape = null;
	}
	
	/// <summary>
	/// Treats an input down event.
	/// </summary>
	/// <param name="inputPosition">
	/// Where the input occurred in screen space.
	/// </param>
	private void OnInputDown (Vector3 inputPosition)
	{
		//no grab for photo dialog
		if(getCurrentSceneState() == SCENE_STATE_PHOTO_SHARE_MENU)
		{
			return;
		}

		// Work out what was hit.
		Ray raycastSphere = Camera.main.ScreenPointToRay (inputPosition);
		RaycastHit[] raycastHits = Physics.SphereCastAll(raycastSphere, this.shapeGrabRadius);
	    bool anythingClicked = false;
		Shape topShape = null;
		
		if(raycastHits.Length > 0) {
			for(int i=0;i<raycastHits.Length;i++) {
				topShape = raycastHits[i].transform.gameObject.GetComponent<Shape>();
				//Movable or active non movable can be touched
				if(topShape != null) {
					if(topShape.isMovable && topShape.isAlive) {
						anythingClicked = true;
						break;
					} else if (!topShape.isMovable && topShape.isAlive) {
						topShape = null;
						anythingClicked = true;
					} else {
						//dying shape or dying non movable shape for event
						topShape = null;
						anythingClicked = false;
					}
				}
			}
		}
		
		// If we found a valid shape lets proceed with the touch
		if (topShape != null && topShape.isMovable && topShape.rigidbody != null && topShape.isAlive)
		{
			currentShape = topShape;

				touchOffsetPos = (raycastSphere.origin - currentShape.transform.position); //record offset from shape center to input down position					
			currentShape.StopPulseEffect();
			
			currentShape.CollisionEntered += new EventHandler<CollisionEventArgs>(HandleCurrentShapeCollisionEntered);
			
			// Kill current shape velcoity on press, allows direct touch and hold to stop movement
			currentShape.UpdateShapeVelocity(Vector2.zero, false);
			
			// Store time info for shield activation
			if(!shieldTapTimerStarted || shieldCurrentShape != topShape) {
				shieldTapTimerStarted = true;
				shieldDoubleTapTimer = 0;
			    shieldCurrentShape = topShape;
			}
			else 
			{
				shieldCurrentShape.ToggleShield();
				StopShieldTapTimer();
			}


            if (ColorZenGameEngine.Instance.PromotionManager.isPromotionRunning(PromotionId.SAMSUNG_PROMO))
            {

				string sceneName = Application.loadedLevelName;
				int chapterNumber = LevelPackDataManager.GetChapterPrefixIntBySceneName(sceneName);

				if((chapterNumber >= 20 && chapterNumber <= 26) && StatLogger.getInstance() != null)
					StatLogger.getInstance().logSamsungEngagement("SHAPE_TOUCHED");
			}

		} else if (pauseController != null) {
			if(!anythingClicked) {
				pauseController.RegisterInputUp(inputPosition, false);
			} else {
				pauseController.RegisterInputUp(inputPosition, true);
			}
		}
	}
	
	/// <summary>
	/// Handles the case where the shape collides while being moved.
	/// Check to see if the shape is active because we don't want to
	/// boost the rocket because shields are up.
	/// </summary>
	/// <param name='sender'>
	/// The GameObject triggering this event.
	/// </param>
	/// <param name='e'>
	/// The collision event data.
	/// </param>
	private void HandleCurrentShapeCollisionEntered (object sender, CollisionEventArgs e)
	{
		Shape collidedShape = e.collisionInfo.gameObject.GetComponent<Shape>();
		
		if(collidedShape != null && collidedShape.isShieldActive()) {
			OnInputUp ();
		}
	}

	private void OnInputUp ()
	{
		//raise input up
		if (currentShape != null && currentShape.rigidbody != null)
		{
			// If there is a SpringJoint we want to destroy it as we're no longer moving the shape.
			SpringJoint sj = currentShape.gameObject.GetComponent<SpringJoint>();
			if(sj!=null) {
				Destroy(sj);
			}
			currentShape.CollisionEntered -= new EventHandler<CollisionEventArgs>(HandleCurrentShapeCollisionEntered);
			
			currentShape.StartPulseEffect();
			
			// Alter velocities
			Vector2 tempVelocity = (Vector2)currentShape.rigidbody.velocity;
			
			if(tempVelocity.magnitude > maxReleaseVelocity) {
				tempVelocity = tempVelocity * (maxReleaseVelocity / tempVelocity.magnitude);
			} else if(tempVelocity.magnitude < minStopVelocity) {
			    tempVelocity = Vector2.zero;	
			}
			
			currentShape.UpdateShapeVelocity(tempVelocity, false);
			currentShape = null;
		}
	}
	
	/// <summary>
	/// Processes hard keys on the phone for Android.
	/// </summary>
	private void ProcessAndroidKeys ()
	{
		string currentSceneState = getCurrentSceneState();

		if(Input.GetKeyUp (KeyCode.Escape)) /*KeyCode.Escape maps to the back button.*/
		{
			onAndroidBackButton(currentSceneState);
		}
	}
	
	/// <summary>
	/// Gets the current scene state.
	/// </summary>
	/// <returns>The current scene state.</returns>
	private string getCurrentSceneState()
	{
		string retval = string.Empty;
		
		retval = Application.loadedLevelName;

		char[] letters = retval.ToCharArray();
		if(char.IsDigit(letters[0]))
		{
			retval = SCENE_STATE_PLAY_SCREEN;
			
			//if the pause menu is open, set the state to PAUSE_MENU
			if(pauseController.isPauseMenuOpen()) 
			{
				retval = SCENE_STATE_PAUSE_MENU;
			}
			
			//if the photo share menu is open, set the state to PHOTO_SHARE_MENU
			if(CZGui.Instance.getCurrentDialogBaseName().Equals(CZGui.DIALOG_PREFABNAME_SOCIAL_SHARING_DIALOG))
			{
				retval = SCENE_STATE_PHOTO_SHARE_MENU;
			}
		}
		
		return retval;
	}
	
	private void onAndroidBackButton(string currentSceneState)
	{		
		switch(currentSceneState) {
			
			case SCENE_STATE_HOME:
				Application.Quit();
				break;
			case SCENE_STATE_HELP:
				
				string returnToScene = SCENE_STATE_HOME;
				
				if (PlayerDataManager.ReturnToSceneFromHelp != String.Empty) {					
					returnToScene = PlayerDataManager.ReturnToSceneFromHelp;
				}
				
				PlayerDataManager.ReturnToSceneFromHelp = String.Empty;
				CZLoadLevel.loadLevel(returnToScene);
				break;
			case SCENE_STATE_STORE:
			case SCENE_STATE_SOCIAL:
			case SCENE_STATE_CHAPTER_SELECT:
				CZLoadLevel.loadLevel (SCENE_STATE_HOME);
				break;
			case SCENE_STATE_CREDITS:
				
				CZLoadLevel.loadLevel (SCENE_STATE_HELP);
				
				break;	
			case SCENE_STATE_PAUSE_MENU:
				PauseMenuController.HidePauseMenu();
				
				String chapterSuperString = PlayerDataManager.CurrentChapter.ToString();
				
				if(LevelPackDataManager.isSampleLevelPackChapter(chapterSuperString))
				{
					CZLoadLevel.loadLevel(SCENE_STATE_SAMPLE_LEVEL_SELECT, PlayerDataManager.CurrentChapter);
				}
				else
				{
					CZLoadLevel.loadLevel(SCENE_STATE_LEVEL_SELECT, PlayerDataManager.CurrentChapter);	
				}
				break;
			case SCENE_STATE_PHOTO_SHARE_MENU:
				CZGui.Instance.hideCurrentlyShowingDialog();
				break;
			case SCENE_STATE_SAMPLE_LEVEL_SELECT:
			case SCENE_STATE_LEVEL_SELECT: //each level pack
				CZLoadLevel.loadLevel (SCENE_STATE_CHAPTER_SELECT);
				break;
			case SCENE_STATE_PLAY_SCREEN:
				if(pauseController != null) {
					pauseController.ShowMenu();
				}
				break;
			default:
				DebugUtils.LogError ("Unhandled Android back button press for scene state : " + currentSceneState);
				break;
		}
	}


}
