/*
 * A level button of the level select screen: a scene button whose LevelToLoad the screen turns
 * from the level number into the chapter-level scene name. LevelSelectNumber shows the number and
 * LevelLastPlayed marks the level played last.
 */
using UnityEngine;

public class LevelSelectButton : tk2dSceneSelectorButton
{
    public GameObject LevelSelectNumber;
    public GameObject LevelLastPlayed;
}
