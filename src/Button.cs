/*
 * The older collider button: a mouse release over its enabled collider, cast from the main
 * camera, is a hit. The base hit plays the sound, logs the press and loads levelToLoad.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
    public string levelToLoad = string.Empty;
    public AudioClip sound;

    protected virtual void Update()
    {
        if (Input.GetMouseButtonUp(0) && IsHit())
        {
            OnButtonHit();
        }
    }

    private bool IsHit()
    {
        if (Camera.main == null || collider == null || !collider.enabled)
        {
            return false;
        }
        foreach (RaycastHit hit in Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition)))
        {
            if (hit.collider == collider)
            {
                return true;
            }
        }
        return false;
    }

    protected virtual void OnButtonHit()
    {
        if (sound != null)
        {
            MusicController.PlaySound(sound);
        }
        if (StatLogger.getInstance() != null)
        {
            StatLogger.getInstance().logButtonPressed(gameObject.name);
        }
        if (!string.IsNullOrEmpty(levelToLoad))
        {
            CZLoadLevel.loadLevel(levelToLoad);
        }
    }
}
