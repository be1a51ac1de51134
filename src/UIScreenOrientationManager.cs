/*
 * Added to a dialog shown over a level, so that the dialog turns with the level's camera when the
 * screen's orientation changes.
 */
using System;
using UnityEngine;

public class UIScreenOrientationManager : MonoBehaviour
{
    void Awake()
    {
        CameraScreenOrientationManager.OnOrientationChange += HandleOrientationChange;
        FollowCamera();
    }

    void OnDestroy()
    {
        CameraScreenOrientationManager.OnOrientationChange -= HandleOrientationChange;
    }

    private void HandleOrientationChange(object sender, EventArgs e)
    {
        FollowCamera();
    }

    private void FollowCamera()
    {
        if (Camera.main != null)
        {
            transform.localRotation = Quaternion.Euler(0f, 0f, Camera.main.transform.eulerAngles.z);
        }
    }
}
