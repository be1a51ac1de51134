/*
 * Freezes the game by setting Time.timeScale to zero and opens a pause menu, either when the
 * application is paused or after a double tap on empty space. RegisterInputUp receives each input
 * release: a first tap is stored with its time and position, and a second one within the time and
 * distance thresholds calls ShowMenu. The paused flag is static, so it is shared by every instance
 * and read through isGamePaused. Update advances queued animation states by real elapsed time, so
 * they keep moving while timeScale is zero.
 */
using UnityEngine;
using System.Collections;

public class PauseMenuController : MonoBehaviour
{
	#region Public
	
	public GameObject pauseMenuPrefab;
	
	public const float	TIME_SCALE_PAUSED = 0f;
	public const float	TIME_SCALE_NORMAL = 1f;

    public float        m_fDoubleTapTimeThreshold = 1.25f;
    /// <summary>
    /// Allowed offset between the two taps, checked per axis in the units of the positions passed
    /// to RegisterInputUp.
    /// </summary>
    public float        m_fDoubleTapDistanceThreshold = 50f;
	
	#endregion

    #region Private
    private bool isPausingEnabled = true;

	private GameObject				currentPauseMenu;
	
	private string[]				animateInButtonNames = {
		"CloseIcon",
		"ReplayIcon_Sprite" 
	};
	
	/// <summary>
	/// Static, so callers can query the pause state without a reference to any instance.
	/// </summary>
	private static bool				gamePaused = false;


    /// <summary>
    /// Sentinel time meaning no first tap is stored yet.
    /// </summary>
    protected const float           FIRST_TAP_TIME_DEFAULT = -1f;
    protected float                 m_fFirstTapTime;
    protected Vector3               m_kFirstTapPosition;
	#endregion

	#region Setup
	void Awake()
	{
		nonFixedUpdateAnimStates = new ArrayList();
        resetListeningToTaps();
	}
	// Use this for initialization
	void Start ()
	{
	}

	void OnDestroy()
	{
		// Restores the normal time scale so a destroyed controller does not leave the game frozen.
		unpauseGame();
	}

	public void OnApplicationPause(bool pause)
	{
		// With a prefab, ShowMenu does the pausing; without one, time is simply frozen.
		if (pause)
		{
			if (pauseMenuPrefab != null)
			{
				ShowMenu();
			}
			else
			{
				pauseGame();
			}
		}
		else if (pauseMenuPrefab == null)
		{
			unpauseGame();
		}
	}
	#endregion
	#region Static Public
    public static void setPauseMenuEnabled(bool pauseMenuEnabled) {
        PauseMenuController instance = GameObject.FindObjectOfType(typeof(PauseMenuController)) as PauseMenuController;
        if (instance != null)
        {
            instance.SetPauseMenuEnabled(pauseMenuEnabled);
        }
    }

    public void SetPauseMenuEnabled(bool pauseMenuEnabled) {
        isPausingEnabled = pauseMenuEnabled;
    }

    public static void pauseGame()
    {
        Time.timeScale = TIME_SCALE_PAUSED;
		gamePaused = true;
    }

    public static void unpauseGame()
    {
        Time.timeScale = TIME_SCALE_NORMAL;
		gamePaused = false;
    }
	
	public static bool isGamePaused()
	{
		return gamePaused;
	}
    
    /// <summary>
    /// Closes through the close button's own handler so the same close logic runs.
    /// </summary>
    public static void HidePauseMenu() {
        CloseButtonIcon instance = GameObject.FindObjectOfType(typeof(CloseButtonIcon)) as CloseButtonIcon;
        if (instance != null)
        {
			//we call the close button logic
            instance.onButtonDown();
        }
    }
    #endregion
	#region Menu Logic
	
    // Shows the menu.
    public void ShowMenu()
    {
        // When pausing is disabled, neither the menu nor the time freeze happens.
        if (isPausingEnabled)
        {
			bool shouldOpenFailLevelDialog = false;

			// An open failed-level dialog is hidden, and the flag tells the close icon to reopen
			// it when the menu closes.
			if (CZGui.Instance.getDialogInSceneByName (CZGui.DIALOG_PREFABNAME_FAILED_LEVEL) != null) {
				//i.e necessary failscreen.
				CZGui.Instance.hideDialogByName(CZGui.DIALOG_PREFABNAME_FAILED_LEVEL);

				shouldOpenFailLevelDialog=true;
			}


            // Prevents a second menu; pauseGame only runs when a menu was actually created here.
            if (currentPauseMenu == null && pauseMenuPrefab != null)
            {
                currentPauseMenu = Instantiate(pauseMenuPrefab) as GameObject;
                currentPauseMenu.name = "PauseMenu";

                GameObject closeIconObj = GameObject.Find("CloseIcon");
				if (closeIconObj != null && closeIconObj.GetComponent<CloseButtonIcon>() != null)
				{
					closeIconObj.GetComponent<CloseButtonIcon>().setOpenFailScreenOnClose(shouldOpenFailLevelDialog);
				}

                GameObject levelPackIconObj = GameObject.Find("LevelPackIcon");
                if (levelPackIconObj != null)
                {
                    string currentLevelPackID;
                    // The level pack ID comes from the chapter prefix of the loaded scene's name.
                    string levelPackChapterPrefix = LevelPackDataManager.GetChapterPrefixBySceneName(Application.loadedLevelName);
                    currentLevelPackID = LevelPackDataManager.GetLevelPackDataByChapterPrefix(levelPackChapterPrefix).IdentifierCode;
                    levelPackIconObj.GetComponent<LevelPackIconComponent>().AssociatedLevelPackIdCode = currentLevelPackID;
                }

                setupButtonAnimationTimeHandler();

                pauseGame();
            }
        }
    }
	public bool isPauseMenuOpen()
	{
		return currentPauseMenu != null;
	}
	#endregion
   	#region Animation Logic
	
	protected void setupButtonAnimationTimeHandler()
	{
	}
	
	private ArrayList nonFixedUpdateAnimStates;
	private float lastRealTime;
	void Update()
	{
		if (nonFixedUpdateAnimStates != null)
		{
			for (int i = 0; i < nonFixedUpdateAnimStates.Count; i++)
			{
				AnimationState state = (AnimationState)nonFixedUpdateAnimStates[i];
				
				state.weight = 1;
				state.enabled = true;
				// Adds real time since the previous frame; for example, 10.00 then 10.02 adds 0.02
				// even while timeScale is zero.
				state.time += Time.realtimeSinceStartup - lastRealTime;
				
				if (state.time >= state.length)
				{
					nonFixedUpdateAnimStates.Remove(state);
					// Stepping back keeps the index on the element that shifted into slot i after
					// the removal.
					i--;
				}
			}
		}
		
		// Updated every frame, even with nothing queued, so the first delta for a new state covers
		// one frame only.
		lastRealTime = Time.realtimeSinceStartup;
	}

    protected void PlayAnimOnceNonFixedTime(AnimationState state)
    {
            nonFixedUpdateAnimStates.Add(state);
    }

    #endregion

    #region First Tap Persistence / Double-tap
    protected void saveFirstTap(Vector3 kInputPosition)
    {
        m_fFirstTapTime = Time.time;
        m_kFirstTapPosition = kInputPosition;
    }

    protected void resetListeningToTaps()
    {
        m_fFirstTapTime = FIRST_TAP_TIME_DEFAULT;
        m_kFirstTapPosition = Vector3.zero;
    }

    protected void checkIfFirstTapExpired()
    {
        //If first tap expired, check input time
        if (m_fFirstTapTime != FIRST_TAP_TIME_DEFAULT)
        {
            // Example: a first tap at 3.0 with the 1.25 threshold expires at 4.25.
            float fSecondTapExpireTime = m_fFirstTapTime + m_fDoubleTapTimeThreshold;
            if (Time.time >= fSecondTapExpireTime)
            {
                resetListeningToTaps();
            }

        }
    }

    protected bool checkIfThisTapIsCloseEnoughToFirst(Vector3 kInputTapPosition)
    {
        bool bTapsAreCloseEnough = false;

        Vector3 kPosDiff = kInputTapPosition - m_kFirstTapPosition;
        // The check is a square, not a circle: an offset of (40, -45) passes with a threshold of
        // 50.
        if (Mathf.Abs(kPosDiff.x) <= m_fDoubleTapDistanceThreshold
            && Mathf.Abs(kPosDiff.y) <= m_fDoubleTapDistanceThreshold)
        {
            bTapsAreCloseEnough = true;
        }

        return bTapsAreCloseEnough;
    }

    public void RegisterInputUp(Vector3 kInputPosition, bool bHitShape)
    {
        //Only process tap after check has cleared current m_fFirstTapTime expiration.
        checkIfFirstTapExpired();

        if (bHitShape)
        {
            // A tap on a shape cancels any pending double tap.
            resetListeningToTaps();
        }
        else if (currentPauseMenu == null)
        {
            //Register as first tap, or compare to see if second.
            if (m_fFirstTapTime == FIRST_TAP_TIME_DEFAULT)
            {
                saveFirstTap(kInputPosition);
            }
            else
            {
                if (checkIfThisTapIsCloseEnoughToFirst(kInputPosition))
                {
                    ShowMenu();
                }

                // Reset even when the taps were too far apart, so a far second tap does not become
                // a new first tap.
                resetListeningToTaps();
            }
        }
    }
    #endregion
}
