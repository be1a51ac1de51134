/*
 * Plays a zoom-out intro on the camera it sits on, starting from a tiny orthographic size (0.05)
 * at a chosen point and easing to the final size and position over one second. Awake records the
 * final size from CameraScreenOrientationManager and disables that manager so its per-frame
 * resizing does not fight the animation. Start picks the start point, preferring the largest shape
 * whose colour matches the previous level's colour and falling back to startPosition. It then
 * applies rotation once, runs the position and size animations in parallel, and after the duration
 * raises OnCameraZoomFinish and re-enables the manager. The static IsZoomingEnabled switch and
 * playOnStart both gate the whole sequence.
 */
using System;
using Common.Utilities;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraZoom : MonoBehaviour
{
    public static event EventHandler<EventArgs> OnCameraZoomFinish;
    private const string LEVEL_PACK_UI_SCENE_NAME = "LevelPackUI";
    private static bool isZoomingEnabled = true;
    public static bool IsZoomingEnabled
    {
        get {return isZoomingEnabled;}
        set	{isZoomingEnabled = value;}
    }

    public bool playOnStart = true; //probably dont override this
    public Vector3 startPosition = Vector3.zero; //use this to determine starting point (so if you want to pan while zooming set the startPos)
    private float startZoom = .05f; //starting zoom value, need to be small for the zoom out to look real
    private float finalZoom; //final zoom value, don't set this directly, overload the Awake() and CSOM.getCorrectOrthoSize() to override
    private float zoomOutTime = 1f;
    public Vector3 finalPosition = Vector3.zero;

    private CameraScreenOrientationManager CSOM;

    private void Awake()
    {
        if (Application.loadedLevelName == LEVEL_PACK_UI_SCENE_NAME)
        {
            ColorZenGameEngine.Instance.LoadTimeTracker.LogTimeDt("LEVEL_PACK_UI", false);
        }
        CSOM = gameObject.GetComponent<CameraScreenOrientationManager>();

        if (playOnStart && IsZoomingEnabled)
        {
            // StartCoroutine runs the coroutine immediately up to its first yield, so finalZoom is
            // captured and CSOM is disabled before Start.
            StartCoroutine(startZoomingOutSoon());
        }
    }

    protected IEnumerator startZoomingOutSoon()
    {
        // In the editor this returns the camera's current inspector size, so it must be read
        // before SetStartZoomPositionFromColor or SetStartPosition shrinks the camera to
        // startZoom.
        finalZoom = CSOM.getCorrectOrthoSize();

        if (CSOM != null)
        {
            CSOM.TemporarilyDisabled = true;
        }
        yield return new WaitForSeconds(0f);
    }

    private void Start()
    {
        if (playOnStart && IsZoomingEnabled)
        {
			StartCoroutine(secondPartOfZoomingOut());
        }
    }

    private void OnDestroy()
    {
        CSOM = null;
    }

    protected IEnumerator secondPartOfZoomingOut()
    {
        bool success = false;

        Color searchColor = LevelColorTransitionManager.previousLevelColor;
        
        success = SetStartZoomPositionFromColor(searchColor);
        if (!success)
        {
            SetStartPosition();
        }
        // CSOM's Update is disabled at this point, so the scene check and rotation are applied
        // once here before the zoom begins.
        CSOM.checkIfSceneHasShapeManager();
        CSOM.setCameraRotation();
        StartZoomOut();

        // Waits for the same duration as both animations before signalling completion and handing
        // the camera back to CSOM.
        yield return new WaitForSeconds(zoomOutTime);

        if(OnCameraZoomFinish != null)
        {
            OnCameraZoomFinish(this, EventArgs.Empty);
        }
        if (CSOM != null)
        {
            CSOM.TemporarilyDisabled = false;
        }
    }

    public bool SetStartZoomPositionFromColor(Color previousLevelColor)
    {
        Shape[] Shapes = (Shape[])FindObjectsOfType(typeof(Shape));
        List<Shape> shapesOfColor = new List<Shape>();
        
        Shape selectedShape = null;
        
        // Gather all shapes of the correct color
        foreach (Shape shape in Shapes)
        {
            // Colours are compared by their ToString text rather than by exact float fields.
            if (shape.CurrentColor.ToString() == previousLevelColor.ToString())
            {
                shapesOfColor.Add(shape);
            }
        }
        
        Shape bestShape1 = null;
        Shape bestShape2 = null;

        float maxSize1 = -1;
        float maxSize2 = -1;
        
        float size = -1;
        
        foreach (Shape shape in shapesOfColor)
        {
            // Get the Width and Height of the shape
            if(shape.collider != null)
			{
            	// Area is approximated by bounds width times height; a shape with no collider
            	// counts as area 10.
            	size = shape.collider.bounds.size.x * shape.collider.bounds.size.y;
			} else {
				size = 10;
			}
			
			bool containsHole = false;
			// A shape whose first child itself has children goes into group 1; all others go into
			// group 2, and each group keeps its own largest shape.
			if(shape.gameObject.transform.childCount > 0 && shape.gameObject.transform.GetChild(0).transform.childCount > 0)
			{
				containsHole = true;
			}
			
			if(containsHole)
			{
	            if (size > maxSize1)
	            {
	                maxSize1 = size;
	                bestShape1 = shape;
	            }
			} else {
	            if (size > maxSize2)
	            {
	                maxSize2 = size;
	                bestShape2 = shape;
	            }
				
			}
        }
        
        // Choose a Shape
        if(bestShape2 != null)
        {
            selectedShape = bestShape2;
        }
        else
        {
            selectedShape = bestShape1;
        }
        
        if (selectedShape != null)
        {
            float startX = selectedShape.gameObject.transform.position.x;
            float startY = selectedShape.gameObject.transform.position.y;
            // The start z is fixed at -100 whatever the camera's own depth was.
            float startZ = -100f;
            Vector3 startPos = new Vector3(startX, startY, startZ);
            // The camera's pre-zoom position becomes the target, replacing any finalPosition set
            // in the inspector.
            finalPosition = transform.position;

            camera.orthographicSize = startZoom;
            transform.position = startPos;

            return true;
        }
        return false;
    }

    public void SetStartPosition()
    {
        // In the LevelPackUI scene the inspector's finalPosition is kept; elsewhere the current
        // position is used as the target.
        if (Application.loadedLevelName == LEVEL_PACK_UI_SCENE_NAME)
        {
        }
        else
        {
            finalPosition = transform.position;
        }
        camera.orthographicSize = startZoom;
        transform.position = startPosition;
    }

    public void StartZoomOut()
    {

        AnimationHelper animHelper = new AnimationHelper();
        StartCoroutine(animHelper.TranslateOverTimeSmoothStep(gameObject, finalPosition, zoomOutTime, false));
        StartCoroutine(ZoomOutOverTimeSmoothStep());

    }

    private IEnumerator ZoomOutOverTimeSmoothStep()
    {
        float currentTime = 0;

        while (currentTime < zoomOutTime)
        {
            int numTimesEase = 1;

            // currentTime is fed in unscaled, so with zoomOutTime 1 it runs from 0 to 1;
            // SmoothStep then eases it, for example 0.25 becomes 0.15625, giving a size of 0.05 +
            // 0.15625 × (10 - 0.05) ≈ 1.60 for a final size of 10.
            float lerpTimeValue = currentTime;
            for (int amplifyCount = 0; amplifyCount < numTimesEase; amplifyCount++)
            {
                lerpTimeValue = Mathf.SmoothStep(0, 1, lerpTimeValue);
            }

            camera.orthographicSize = Mathf.Lerp(startZoom, finalZoom, lerpTimeValue);

            currentTime += Time.deltaTime;
            yield return true;
        }
        // The loop stops on the first frame past the duration, so the exact final size is set
        // here.
        camera.orthographicSize = finalZoom;
        yield break;
    }
}
