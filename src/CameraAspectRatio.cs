/*
 * Holds target aspect-ratio fields (4:3 by default) and orientation fields, with empty lifecycle
 * methods and a landscape test on the current screen size.
 */
using UnityEngine;

public class CameraAspectRatio : MonoBehaviour
{
    protected DeviceOrientation m_kCurrentOrientation = DeviceOrientation.LandscapeRight;
    protected DeviceOrientation previousOrientation = DeviceOrientation.LandscapeRight;
    public float m_fTargetWidthRatio = 4f;
    public float m_fTargetHeightRatio = 3f;

    private void Awake()
    {
    }

    private void Start()
    {
    }
    
    private void OnDestroy()
    {
    }
    
	public void Update()
	{
	}

    /// <summary>
    /// Landscape means strictly wider than tall, so a square screen such as 800x800 counts as not
    /// landscape.
    /// </summary>
    protected bool isInLandscapeMode()
    {
        bool landscapeMode = false;
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        if (screenHeight < screenWidth)
        {
            landscapeMode = true;
        }
        return landscapeMode;
    }
}
