/*
 * A test button that turns off the CameraScreenOrientationManager on the main camera and changes
 * the orthographic size by 0.25 per press: larger when addition is true, smaller otherwise.
 */
using UnityEngine;

public class tk2dTestButton : MonoBehaviour 
{
    public  bool addition   = true;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{

	}





    private void onButtonDown()
    {
        CameraScreenOrientationManager kOrientCtrlr = Camera.mainCamera.gameObject.GetComponent<CameraScreenOrientationManager>();
        kOrientCtrlr.TemporarilyDisabled    = true;
        
        if( addition == true )
		{
			Camera.mainCamera.orthographicSize  += 0.25f;
		}
		else
		{
			Camera.mainCamera.orthographicSize  -= 0.25f;
		}

    }

    protected float getLandscapeAspectRatio()
    {
        float fAspectRatio;
        int nScreenWidth    = Screen.width;
        int nScreenHeight   = Screen.height;

        // Divides the longer side by the shorter, so the ratio is at least 1 in either
        // orientation; for example, 768x1024 gives 1.333.
        if( nScreenWidth > nScreenHeight)
        {
            fAspectRatio    = (float)nScreenWidth / (float)nScreenHeight;
        }
        else
        {
            fAspectRatio    = (float)nScreenHeight / (float)nScreenWidth;
        }

        return fAspectRatio;
    }
}
