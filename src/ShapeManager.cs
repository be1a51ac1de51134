/*
 * The level controller: one on the root object "SceneManager" of each level scene, beside the
 * PaletteManager. The level's win colour is the palette colour at winColorIndex, which also
 * colours the border walls under the child "CameraBorder". Each combination of two shapes gives
 * the background its colour; once no live shape is left to move and combine, the level is won
 * when that colour is the win colour and lost otherwise. A win records the result, offers the
 * screenshot prompt when the player shares photos, and starts the post-win sequence once the
 * prompt has gone; a loss counts the fail and shows the help dialog or the failed-level dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShapeManager : MonoBehaviour
{
    public static ShapeManager Instance { get; private set; }

    public int winColorIndex;
    /// <summary>
    /// Scene to load after a win instead of the next level ("Home" is allowed).
    /// </summary>
    public string optionalVictoryLevel = string.Empty;
    /// <summary>
    /// Seconds between the last combination and the win or loss.
    /// </summary>
    public float levelEndDelay = 1f;

    private float levelStartTime;
    private bool levelEnded = false;
    private Color lastCombinedColor;

    public Color WinColor { get; private set; }

    public LevelFailCounter FailCounter { get; private set; }

    void Awake()
    {
        Instance = this;
        FailCounter = new LevelFailCounter(Application.loadedLevelName);
        Shape.CollisionScalingStart += HandleCollisionScalingStart;
    }

    void Start()
    {
        levelStartTime = Time.time;
        if (StatLogger.getInstance() != null)
        {
            StatLogger.getInstance().logLevelStarted(Application.loadedLevelName);
        }
    }

    void OnDestroy()
    {
        Shape.CollisionScalingStart -= HandleCollisionScalingStart;
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SyncWinColor(Color winColor)
    {
        WinColor = winColor;
    }

    private void HandleCollisionScalingStart(object sender, CollisionScalingStartEventArgs e)
    {
        lastCombinedColor = e.combinationResult.color;
        if (Camera.main != null)
        {
            Camera.main.backgroundColor = lastCombinedColor;
        }
        if (!levelEnded && !CanStillCombine())
        {
            levelEnded = true;
            StartCoroutine(EndLevel(lastCombinedColor == WinColor));
        }
    }

    private bool CanStillCombine()
    {
        int liveShapes = 0;
        bool anyMovable = false;
        foreach (Shape shape in FindObjectsOfType(typeof(Shape)))
        {
            if (shape.isAlive)
            {
                liveShapes++;
                anyMovable |= shape.isMovable;
            }
        }
        return liveShapes > 1 && anyMovable;
    }

    private IEnumerator EndLevel(bool won)
    {
        yield return new WaitForSeconds(levelEndDelay);
        StartCoroutine(won ? Win() : Lose());
    }

    public IEnumerator Win()
    {
        levelEnded = true;
        string level = Application.loadedLevelName;
        bool wonBefore = PlayerDataManager.DataManager.IsLevelCompleted(level);
        if (StatLogger.getInstance() != null)
        {
            StatLogger.getInstance().logLevelEnded(level, true, wonBefore, Time.time - levelStartTime);
        }
        PlayerDataManager.DataManager.CompleteLevel(level);
        PlayerDataManager.setLastPlayedLevel(level);
        PlayerDataManager.incrementLevelsCompletedSinceLastRewardAd();
        LevelColorTransitionManager.previousLevelColor = WinColor;
        FailCounter.Reset();
        if (PlayerDataManager.IsPlayerPhotoSharingEnabled())
        {
            // The sequence's scene load would take the prompt away: it starts once the prompt has gone.
            CaptureLevelScreenDialog capturePrompt = new CaptureLevelScreenDialog();
            capturePrompt.ShowDialog();
            while (capturePrompt.IsShowing)
            {
                yield return null;
            }
        }
        yield return null;

        LevelPackData pack = LevelPackDataManager.GetLevelPackDataByLevelName(level);
        CZSequenceStateMachine.Sequence sequence = pack != null && pack.isSamplePack()
            ? CZSequenceStateMachine.Sequence.SampleWin : CZSequenceStateMachine.Sequence.NormalWin;
        ColorZenGameEngine.Instance.SequenceStateMachine.startSequence(sequence, optionalVictoryLevel);
    }

    public IEnumerator Lose()
    {
        levelEnded = true;
        string level = Application.loadedLevelName;
        if (StatLogger.getInstance() != null)
        {
            bool wonBefore = PlayerDataManager.DataManager.IsLevelCompleted(level);
            StatLogger.getInstance().logLevelEnded(level, false, wonBefore, Time.time - levelStartTime);
        }
        FailCounter.CountFail();
        yield return null;

        PlayerHelpDialog helpDialog = new PlayerHelpDialog(GetLevelBorders(), WinColor, FailCounter);
        if (helpDialog.ShouldShowDialog())
        {
            helpDialog.ShowDialog();
        }
        else
        {
            SpawnFailScrim();
        }
    }

    private List<GameObject> GetLevelBorders()
    {
        List<GameObject> borders = new List<GameObject>();
        Transform borderFolder = transform.FindChild("CameraBorder");
        if (borderFolder != null)
        {
            foreach (Transform wall in borderFolder)
            {
                borders.Add(wall.gameObject);
            }
        }
        return borders;
    }

    public void SpawnFailScrim()
    {
        CZGui.Instance.showFailedLevelDialog();
    }

    public void SpawnChapterVictoryScrim(bool isLastChapter)
    {
        CZGui.Instance.showChapterMasteryDialog(isLastChapter);
    }

    public void SpawnUpsellForLevelPack(string packIdentifier)
    {
        LevelPackData pack = LevelPackDataManager.GetLevelPackData(packIdentifier);
        if (pack != null && !string.IsNullOrEmpty(pack.PackUpsellPrefab))
        {
            CZGui.Instance.showDialogByPrefabName(pack.PackUpsellPrefab, true);
        }
    }

    /// <summary>
    /// Leaves a won level: to optionalVictoryLevel when set, else to the next level of its pack,
    /// which is unlocked first (and its chapter, when it opens one).
    /// </summary>
    public void GotoNextLevel()
    {
        string nextLevel = optionalVictoryLevel;
        if (string.IsNullOrEmpty(nextLevel))
        {
            nextLevel = LevelPackDataManager.GetNextLevelWithoutChangingPacks(Application.loadedLevelName);
        }
        if (nextLevel.Contains("-"))
        {
            PlayerDataManager.DataManager.UnlockLevel(nextLevel);
            if (LevelPackDataManager.GetLevelNumberIntBySceneName(nextLevel) == 1)
            {
                int chapter = LevelPackDataManager.GetChapterPrefixIntBySceneName(nextLevel);
                PlayerDataManager.DataManager.UnlockChapter(chapter);
                PlayerDataManager.CurrentChapter = chapter;
            }
        }
        CZLoadLevel.loadLevel(nextLevel, -1);
    }
}
