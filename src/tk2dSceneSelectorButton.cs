/*
 * A button that loads the scene named in m_sLevelToLoad, either at once or after playing a
 * transition-out animation and waiting for its length. Some names are keywords that loadScene maps
 * to real scenes: "Reload", "LevelSelectScene", "Help" and "BackFromHelp".
 * PlayerDataManager.ReturnToSceneFromHelp carries the return target between the Help and
 * BackFromHelp presses. The resolved name is handed to CZLoadLevel.loadLevel.
 */
using UnityEngine;

public class tk2dSceneSelectorButton : MonoBehaviour 
{
    public string m_sLevelToLoad = string.Empty;
    public Animation m_kTransitionOutAnimation;
    public string m_sTransitionOutAnimationName;

	void Awake() 
    {
	}
	
	void Start () 
    {
	}

	void OnDestroy() 
    {
	}

    protected virtual void loadScene()
    {
        // Unpauses the game and logs a replay, then loads the current scene again, so CZLoadLevel
        // counts it as a reload.
        if (m_sLevelToLoad == "Reload")
        {
            PauseMenuController.unpauseGame();
            if (StatLogger.getInstance() != null)
            {
                StatLogger.getInstance().logLevelReplayed(Application.loadedLevelName);
            }
            CZLoadLevel.loadLevel(Application.loadedLevelName);
        }
        else if (!string.IsNullOrEmpty(m_sLevelToLoad))
        {
            int chapter = -1;
            if (m_sLevelToLoad.Equals("LevelSelectScene"))
            {
				//send user back to last level selected
                string levelCode = PlayerDataManager.CurrentChapter.ToString();
                if (LevelPackDataManager.isSampleLevelPackChapter(levelCode))
                {
                    // This overwrites the field, so later presses of this button go straight to
                    // SampleLevelSelect.
                    m_sLevelToLoad = "SampleLevelSelect";
                }

				chapter = PlayerDataManager.CurrentChapter;
                if (PlayerDataManager.CurrentChapter == 1)
                {
                    NueTracker.checkNueEvent(NueEvent.CLASSIC_CHAPTER_CLICKED, string.Empty);
                }
            }
            else if (m_sLevelToLoad.Equals("BackFromHelp"))
            {
                // The field is overwritten with the target, so the button no longer acts as
                // BackFromHelp after one use; the stored return scene is then cleared.
                if (PlayerDataManager.ReturnToSceneFromHelp == string.Empty)
                {
                    m_sLevelToLoad = "Home";
                }
                else
                {
                    m_sLevelToLoad = PlayerDataManager.ReturnToSceneFromHelp;
                }
                PlayerDataManager.ReturnToSceneFromHelp = string.Empty;
            }
            else if (m_sLevelToLoad.Equals("Help"))
            {
                // Only scene names containing a dash, such as "1-1", are stored as the return
                // target; from any other scene, BackFromHelp falls back to Home.
                if (Application.loadedLevelName.Contains("-"))
                {
                    PlayerDataManager.ReturnToSceneFromHelp = Application.loadedLevelName;
                }
                else
                {
                    PlayerDataManager.ReturnToSceneFromHelp = string.Empty;
                }
            }

            if (m_sLevelToLoad.Equals("1-1"))
            {
                NueTracker.checkNueEvent(NueEvent.FIRST_LEVEL_CLICKED, string.Empty); 
            }
            CZLoadLevel.loadLevel(m_sLevelToLoad, chapter);
        }
    }

    protected System.Collections.IEnumerator WaitAndCallback(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);  
        this.loadScene();
    }

    public string LevelToLoad { get { return m_sLevelToLoad; } set { m_sLevelToLoad = value; } }

    public virtual void onButtonDown()
    {
        if( m_kTransitionOutAnimation != null )
        {
            m_kTransitionOutAnimation.gameObject.SetActive(true);
            m_kTransitionOutAnimation.Play(m_sTransitionOutAnimationName);     
            // Waits the clip's length in seconds before loading, so a clip with that name must
            // exist on the Animation.
            StartCoroutine(WaitAndCallback(m_kTransitionOutAnimation[m_sTransitionOutAnimationName].length));
        }
        else
        {
            loadScene();
        }
    }
}
