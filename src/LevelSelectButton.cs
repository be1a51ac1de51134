/*
 * A level button of the level select screen: a press of its tk2d button loads LevelToLoad, which
 * the screen turns from the level number into the chapter-level scene name. LevelSelectNumber
 * shows the number and LevelLastPlayed marks the level played last.
 */
using UnityEngine;

public class LevelSelectButton : MonoBehaviour
{
    public string LevelToLoad = string.Empty;
    public GameObject LevelSelectNumber;
    public GameObject LevelLastPlayed;

    private tk2dButton button;

    void Awake()
    {
        button = GetComponent<tk2dButton>();
        if (button != null)
        {
            button.ButtonPressedEvent += HandleButtonPressed;
        }
    }

    void OnDestroy()
    {
        if (button != null)
        {
            button.ButtonPressedEvent -= HandleButtonPressed;
        }
    }

    private void HandleButtonPressed(tk2dButton source)
    {
        CZLoadLevel.loadLevel(LevelToLoad, PlayerDataManager.CurrentChapter);
    }
}
