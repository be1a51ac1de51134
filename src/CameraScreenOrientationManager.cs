/*
 * Keeps the main camera's orthographic size and this object's z rotation in line with the device
 * orientation, re-applying both every frame unless TemporarilyDisabled is set. Landscape uses a
 * fixed size of 10, while portrait scales it by the screen's long/short ratio. Rotation is applied
 * only when the scene contains a ShapeManager, which is checked in Awake and again after each
 * level load. The static OnOrientationChange event fires only when the rotation actually changes.
 * In the editor the size is left as set in the inspector.
 */
using System;
using UnityEngine;

public class CameraScreenOrientationManager : MonoBehaviour
{
    protected const float LANDSCAPE_ORTHO_SIZE = 10f;
    public const float Z_ROTATION_FOR_LANDSCAPE_LEFT = 180f;
    public const float Z_ROTATION_FOR_LANDSCAPE_RIGHT = 0f;
    public const float Z_ROTATION_FOR_PORTRAIT_UPSIDEDOWN = 90f;
    public const float Z_ROTATION_FOR_PORTRAIT = 270f;
    /// <summary>
    /// Static, so handlers are shared across every instance and stay attached after a manager is
    /// destroyed.
    /// </summary>
    public static event EventHandler<EventArgs> OnOrientationChange;
    protected bool m_bHasOrientedOnce;
    /// <summary>
    /// Checked by Awake and Update; CameraZoom sets it during its zoom so this class does not
    /// overwrite the animated size.
    /// </summary>
    protected bool m_bTemporarilyDisabled;
    public bool TemporarilyDisabled
    {
        get
        {
            return m_bTemporarilyDisabled;
        }
        set
        {
            m_bTemporarilyDisabled = value;
        }
    }
    public ScreenOrientation CurrentOrientation
    {
        get
        {
            return Screen.orientation;
        }
    }
    /// <summary>
    /// Defaults to true until checkIfSceneHasShapeManager runs, so rotation is allowed before the
    /// first check.
    /// </summary>
    protected bool m_bSceneHasShapeManager = true;

    private void Awake()
    {
        if (TemporarilyDisabled == false)
        {
            this.checkIfSceneHasShapeManager();
            this.setCameraForCurrentScreenOrientation();
        }
    }
    
    private void Start()
    {
    }
    
    private void OnDestroy()
    {
    }
    
	public void Update()
	{        
        if (TemporarilyDisabled == false)
        {
        	this.setCameraForCurrentScreenOrientation();
        }
	}
    
    public void setCameraForCurrentScreenOrientation()
    {
        this.setCameraOrthoSize();

        // Only a rotation change raises the event; a change in ortho size alone raises nothing.
        if (this.setCameraRotation() == true)
        {
            if(OnOrientationChange != null)
            {
                OnOrientationChange(this, EventArgs.Empty);
            }
        }
        
        
    }

    #region orthographic Size

    public bool setCameraOrthoSize()
    {
        float correctOrthoSize = this.getCorrectOrthoSize();
        
        bool changedOrthoSize = false;

        // -1 is returned for orientations other than the four handled ones, and the size is then
        // left untouched; the inequality check avoids rewriting the same value every frame.
        if (Application.isEditor == false && correctOrthoSize != -1f && Camera.mainCamera.orthographicSize != correctOrthoSize)
        {
            Camera.mainCamera.orthographicSize = correctOrthoSize;
            changedOrthoSize = true;
        }

        return changedOrthoSize;
    }
    
    #endregion orthographic Size
    
    #region rotation

    public bool setCameraRotation()
    {
        float zRotationDegrees = -1f;
        bool changedRotation = false;

        if (doesSceneNeedToRotateCamera() == true)
        {
            if (CurrentOrientation == ScreenOrientation.LandscapeLeft)
            {
                zRotationDegrees = Z_ROTATION_FOR_LANDSCAPE_LEFT;
            }
            else if (CurrentOrientation == ScreenOrientation.LandscapeRight)
            {
                zRotationDegrees = Z_ROTATION_FOR_LANDSCAPE_RIGHT;
            }
            else if (CurrentOrientation == ScreenOrientation.Portrait)
            {
                zRotationDegrees = Z_ROTATION_FOR_PORTRAIT;
            }
            else if (CurrentOrientation == ScreenOrientation.PortraitUpsideDown)
            {
                zRotationDegrees = Z_ROTATION_FOR_PORTRAIT_UPSIDEDOWN;
            }

            if (zRotationDegrees != -1f && doesSceneNeedToRotateCamera() == true)
            {
                Quaternion newRotation = Quaternion.Euler(0f, 0f, zRotationDegrees);

                // Writing only on a real change keeps changedRotation, and so the event, from
                // firing every frame; Unity's Quaternion != compares approximately rather than
                // bit-for-bit.
                if (newRotation != gameObject.transform.localRotation)
                {
                    gameObject.transform.localRotation = newRotation;
                    changedRotation = true;
                }
            }
        }
        return changedRotation;
    }

    /// <summary>
    /// FindObjectOfType scans the loaded scene, so this is called at Awake and level load rather
    /// than per frame.
    /// </summary>
    public void checkIfSceneHasShapeManager()
    {
        ShapeManager shapeManager = FindObjectOfType(typeof(ShapeManager)) as ShapeManager;

        if (shapeManager != null)
        {
            m_bSceneHasShapeManager = true;
        }
        else
        {
            m_bSceneHasShapeManager = false;
        }
    }

    #endregion rotation

    #region orthographic sizes

    public float getCorrectOrthoSize()
    {
        float correctOrthoSize = -1;

        // Ortho size is half the visible height, so keeping 10 in landscape fixes the vertical
        // extent at 20 world units.
        if (Application.isEditor == false) //if we're not in the in editor (dealing with an actual device), we use the current orientation to determine ortho size
        {
            if (CurrentOrientation == ScreenOrientation.LandscapeLeft)
            {
                correctOrthoSize = LANDSCAPE_ORTHO_SIZE;
            }
            else if (CurrentOrientation == ScreenOrientation.LandscapeRight)
            {
                correctOrthoSize = LANDSCAPE_ORTHO_SIZE;
            }
            else if (CurrentOrientation == ScreenOrientation.Portrait)
            {
                // Example: a 640x1136 portrait screen gives a ratio of 1.775 and a size of 17.75,
                // which equals the half-width that size 10 shows in landscape on the same screen.
                correctOrthoSize = getLandscapeAspectRatio() * LANDSCAPE_ORTHO_SIZE;
            }
            else if (CurrentOrientation == ScreenOrientation.PortraitUpsideDown)
            {
                correctOrthoSize = getLandscapeAspectRatio() * LANDSCAPE_ORTHO_SIZE;
            }
        }
        else //if we're in editor, allow user to set the orthographic size directly in inspector
        {
            // Returning the current size means setCameraOrthoSize finds no difference and, in the
            // editor, never changes the size.
            correctOrthoSize = Camera.mainCamera.orthographicSize;
        }
        return correctOrthoSize;
    }

    #endregion orthographic sizes

    #region helper methods

    protected bool doesSceneNeedToRotateCamera()
    {
        return m_bSceneHasShapeManager;
    }

    /// <summary>
    /// Always divides the longer side by the shorter, so the result is at least 1 whichever way the
    /// device is held.
    /// </summary>
    protected float getLandscapeAspectRatio()
    {
        float ratio;
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        
        if (screenWidth > screenHeight)
        {
            ratio = (float)screenWidth / (float)screenHeight;
        }
        else
        {
            ratio = (float)screenHeight / (float)screenWidth;
        }
        return ratio;
    }

    /// <summary>
    /// Unity message sent after a new scene loads; the ShapeManager flag is rescanned because it
    /// depends on the scene.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        this.checkIfSceneHasShapeManager();
    }

    #endregion helper methods
}
