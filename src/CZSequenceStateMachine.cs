/*
 * Runs the chain of dialogs, ads and scene loads that follows a won level, as a state machine
 * whose current step is a string constant. startSequence chooses a first step. Each step is then
 * handled by processNextSequenceStep, while determineNextSequenceStep picks its successor by the
 * prefix the step contains. Check steps decide at once and pass their choice back through
 * signalStepEnd as a NextSequenceStep override. Show steps open a dialog or ad and wait for
 * signalStepEnd from outside, or from an ad or coroutine callback. A Terminal step loads a scene
 * and clears the state, and an unhandled step sends the player Home.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Belvono.Utilities.Extensions;

/// <summary>
/// The purpose is to handle menu pop that occurs after a win state
/// </summary>
public class CZSequenceStateMachine
{
    /// <summary>
    /// Groups of steps. Undefined is the result for any step string that contains none of the three
    /// group prefixes, including the empty string.
    /// </summary>
    public enum Sequence
    {
        Undefined,
        SampleWin,
        NormalWin,
        Terminal
    }

    /// <summary>
    /// Keys of the string arguments passed between steps. OptionalVictoryLevel names a scene to
    /// load in place of the computed next level. PurchasedPack and ViewsAdLevelsReceived are tested
    /// for presence by the sample branch, and the latter also holds the level to load.
    /// RewardsAdCompleted carries "true" or "false". NextSequenceStep names the step a check step
    /// has chosen.
    /// </summary>
    public enum StepArgs
    {
        OptionalVictoryLevel,
        PurchasedPack,
        ViewsAdLevelsReceived,
        RewardsAdCompleted,
        NextSequenceStep
    }

    /// <summary>
    /// The three prefix constants are matched with Contains by determineStepSequence. Every step
    /// constant of a group must therefore contain its own group's prefix and no other group's, or
    /// it is routed to the wrong handler.
    /// </summary>
    private const String SEQ_TERMINAL = "SEQ_TERMINAL_";
    private const String SEQ_TERMINAL_GOTO_FIRST_LEVEL_IN_PARENT_PACK = "SEQ_TERMINAL_GOTO_FIRST_LEVEL_IN_PARENT_PACK";
    private const String SEQ_TERMINAL_GOTO_LEVEL_PACK_UI = "SEQ_TERMINAL_GOTO_LEVEL_PACK_UI";
    private const String SEQ_TERMINAL_GOTO_LEVEL_UNLOCKED_BY_ADS = "SEQ_TERMINAL_GOTO_LEVEL_UNLOCKED_BY_ADS";
    private const String SEQ_TERMINAL_GOTO_NEXT_LEVEL_IN_PACK = "SEQ_TERMINAL_GOTO_NEXT_LEVEL_IN_PACK";
    private const String SEQ_TERMINAL_NOTHING = "SEQ_TERMINAL_NOTHING";

    private const String SEQ_WIN_SAMPLE = "SEQ_WIN_SAMPLE_";
    private const String SEQ_WIN_SAMPLE_START = "SEQ_WIN_SAMPLE_START";
    private const String SEQ_WIN_SAMPLE_SHOW_PACK_UPSELL = "SEQ_WIN_SAMPLE_SHOW_PACK_UPSELL";
    private const String SEQ_WIN_SAMPLE_DONE = "SEQ_WIN_SAMPLE_DONE";

    private const String SEQ_WIN_NORMAL = "SEQ_WIN_NORMAL_";
    private const String SEQ_WIN_NORMAL_START = "SEQ_WIN_NORMAL_START";
    
    private const String SEQ_WIN_NORMAL_FIRST_BRANCH_POINT = "SEQ_WIN_NORMAL_FIRST_BRANCH_POINT";

    private const String SEQ_WIN_NORMAL_CHECK_SOUNDTRACK_UPSELL = "SEQ_WIN_NORMAL_CHECK_SOUNDTRACK_UPSELL";
    private const String SEQ_WIN_NORMAL_SHOW_SOUNDTRACK_UPSELL = "SEQ_WIN_NORMAL_SHOW_SOUNDTRACK_UPSELL";

    private const String SEQ_WIN_NORMAL_CHECK_SAMSUNG_PROMO = "SEQ_WIN_NORMAL_CHECK_SAMSUNG_PROMO";
    private const String SEQ_WIN_NORMAL_SHOW_SAMSUNG_PROMO = "SEQ_WIN_NORMAL_SHOW_SAMSUNG_PROMO";

    private const String SEQ_WIN_NORMAL_CHECK_CLASSIC_ONE_TEN_UPSELL = "SEQ_WIN_NORMAL_CHECK_CLASSIC_ONE_TEN_UPSELL";
    private const String SEQ_WIN_NORMAL_SHOW_CLASSIC_ONE_TEN_UPSELL = "SEQ_WIN_NORMAL_SHOW_CLASSIC_ONE_TEN_UPSELL";

    private const String SEQ_WIN_NORMAL_CHECK_THREE_TWENTY_UPSELL = "SEQ_WIN_NORMAL_CHECK_THREE_TWENTY_UPSELL";
    private const String SEQ_WIN_NORMAL_SHOW_THREE_TWENTY_UPSELL = "SEQ_WIN_NORMAL_SHOW_THREE_TWENTY_UPSELL";

    private const String SEQ_WIN_NORMAL_CURRENT_PACK_UPSELL = "SEQ_WIN_NORMAL_CURRENT_PACK_UPSELL";
    private const String SEQ_WIN_NORMAL_SHOW_CHAPTER_MASTERY = "SEQ_WIN_NORMAL_SHOW_CHAPTER_MASTERY";
    private const String SEQ_WIN_NORMAL_SHOW_REWARDS = "SEQ_WIN_NORMAL_SHOW_REWARDS";
    private const String SEQ_WIN_NORMAL_DONE = "SEQ_WIN_NORMAL_DONE";

    /// <summary>
    /// Current step. It is String.Empty when no sequence is running, and that value classifies as
    /// Undefined.
    /// </summary>
    private String sequenceStep;
    /// <summary>
    /// Arguments from the last startSequence or signalStepEnd call. It becomes null when
    /// signalStepEnd is called with no arguments while no victory level is held, which is why every
    /// reader checks it for null.
    /// </summary>
    private Dictionary<StepArgs,String> stepArguments;

	public CZSequenceStateMachine()
	{
        sequenceStep = String.Empty;
        stepArguments = new Dictionary<StepArgs,String>();
	}

    /// <summary>
    /// Resets all state before starting, so calling it mid-sequence discards the old step and
    /// arguments. A null or empty victory level is not stored.
    /// </summary>
    public void startSequence(Sequence startSequence, String optionalVictoryLevel = null)
    {
        sequenceStep = String.Empty;
        stepArguments = new Dictionary<StepArgs, String>();
        if (!String.IsNullOrEmpty(optionalVictoryLevel))
        {
            stepArguments[StepArgs.OptionalVictoryLevel] = optionalVictoryLevel;
        }

        sequenceStep = determineStartSequenceStep(startSequence);
        // The start step itself is never processed; it only selects the first real step. NormalWin
        // yields the promotion check. SampleWin yields the pack upsell on the pack's last level,
        // or else a direct move to the next level. An undefined sequence gives "", which resolves
        // to Undefined and ends at Home.
        sequenceStep = determineNextSequenceStep(sequenceStep);
        processNextSequenceStep(sequenceStep);
    }

    /// <summary>
    /// Called when a step is finished, either by a check step itself or by outside code once a
    /// dialog or ad is done. The given arguments replace the stored ones, except that the victory
    /// level is copied over unless the caller supplied its own. Example: if
    /// {OptionalVictoryLevel:"2-1"} is stored, a call with null stores
    /// {OptionalVictoryLevel:"2-1"}, and a call with {OptionalVictoryLevel:"5-1"} keeps "5-1".
    /// </summary>
    public void signalStepEnd(Dictionary<StepArgs,String> optionalArgs = null)
    {
        // The level to load after the win is handed on from step to step.
        String optionalVictoryLevel;
        if (stepArguments != null && stepArguments.TryGetValue(StepArgs.OptionalVictoryLevel, out optionalVictoryLevel))
        {
            optionalArgs = optionalArgs ?? new Dictionary<StepArgs, String>();
            if (!optionalArgs.ContainsKey(StepArgs.OptionalVictoryLevel))
            {
                optionalArgs[StepArgs.OptionalVictoryLevel] = optionalVictoryLevel;
            }
        }
        // Any other argument from the previous step is dropped here, including a NextSequenceStep
        // override. This is what stops an override from being applied again to the following step.
        stepArguments = optionalArgs;
        sequenceStep = determineNextSequenceStep(sequenceStep);
        processNextSequenceStep(sequenceStep);
    }

    public void testSequence()
    {
        startSequence(Sequence.SampleWin);
    }

    /// <summary>
    /// Clears the running sequence. A later signalStepEnd then finds an empty step, resolves it to
    /// Undefined and loads Home.
    /// </summary>
    public void terminateSequence()
    {
        sequenceStep = string.Empty;
        stepArguments = new Dictionary<StepArgs, string>();
    }

    /// <summary>
    /// Routes a step to the handler for its group. The parameter shadows the field, and on every
    /// shown call path both hold the same value.
    /// </summary>
    private void processNextSequenceStep(String sequenceStep)
    {
        debugSM("processing step : " + sequenceStep);
        Sequence stepSequence = determineStepSequence(sequenceStep);

        switch (stepSequence)
        {
            case Sequence.NormalWin:
                processNormalWinStep(sequenceStep);
                break;
            case Sequence.SampleWin:
                processSampleWinStep(sequenceStep);
                break;
            case Sequence.Terminal:
                processTerminalStep(sequenceStep);
                break;
            case Sequence.Undefined:
                processUndefinedStep(sequenceStep);
                break;
            default:
                encounteredProblem();
                break;
        }
    }

    /// <summary>
    /// Performs the scene change for a terminal step. SEQ_TERMINAL_NOTHING performs none.
    /// </summary>
    private void processTerminalStep(String sequenceStep)
    {
        switch(sequenceStep)
        {
            case SEQ_TERMINAL_GOTO_NEXT_LEVEL_IN_PACK:
                gotoNextLevelInPack();
                break;
            case SEQ_TERMINAL_GOTO_FIRST_LEVEL_IN_PARENT_PACK:
                gotoFirstLevelInParentPack();
                break;
            case SEQ_TERMINAL_GOTO_LEVEL_PACK_UI:
                gotoLevelPackUI();
                break;
            case SEQ_TERMINAL_GOTO_LEVEL_UNLOCKED_BY_ADS:
                gotoLevelUnlockedByAds();
                break;
            case SEQ_TERMINAL_NOTHING:
                break;
            default:
                encounteredProblem();
                break;
        }
        // Runs after the goto because the goto methods read stepArguments for the victory level
        // and the ad-unlocked level. Clearing first would lose them.
        terminateSequence();
    }

    /// <summary>
    /// Only the pack upsell step is handled here. The sample start step never reaches processing,
    /// and any other sample step, such as the done step, falls to the Home fallback.
    /// </summary>
    private void processSampleWinStep(String sequenceStep)
    {
        switch(sequenceStep)
        {
            case SEQ_WIN_SAMPLE_SHOW_PACK_UPSELL:
                showParentPackUpsell(Application.loadedLevelName);
                break;
            default:
                encounteredProblem();
                break;
        }
    }

    /// <summary>
    /// Check steps (the CHECK_ steps and the first branch point) complete synchronously by calling
    /// signalStepEnd, so several can chain within one call. Show steps open UI or an ad and return,
    /// leaving the sequence parked until signalStepEnd is called again. Start and done steps have
    /// no case and go Home.
    /// </summary>
    private void processNormalWinStep(String sequenceStep)
    {
        switch (sequenceStep)
        {
            case SEQ_WIN_NORMAL_CHECK_SAMSUNG_PROMO:
                checkSamsungPromo();
                break;
            case SEQ_WIN_NORMAL_SHOW_SAMSUNG_PROMO:
                showSamsungPromo();
                break;
            case SEQ_WIN_NORMAL_CHECK_SOUNDTRACK_UPSELL:
                checkSoundtrackUpsell();
                break;
            case SEQ_WIN_NORMAL_SHOW_SOUNDTRACK_UPSELL:
                showSoundtrackUpsell();
                break;
            case SEQ_WIN_NORMAL_CHECK_CLASSIC_ONE_TEN_UPSELL:
                checkClassicOneTenUpsell();
                break;
            case SEQ_WIN_NORMAL_SHOW_CLASSIC_ONE_TEN_UPSELL:
                showClassicOneTenUpsell();
                break;
            case SEQ_WIN_NORMAL_CHECK_THREE_TWENTY_UPSELL:
                checkThreeTwentyUpsell();
                break;
            case SEQ_WIN_NORMAL_SHOW_THREE_TWENTY_UPSELL:
                showThreeTwentyUpsell();
                break;
            case SEQ_WIN_NORMAL_FIRST_BRANCH_POINT:
                checkFirstBranch();
                break;
            case SEQ_WIN_NORMAL_CURRENT_PACK_UPSELL:
                showCurrentPackUpsell(Application.loadedLevelName);
                break;
            case SEQ_WIN_NORMAL_SHOW_CHAPTER_MASTERY:
                markAndShowChapterMastery(Application.loadedLevelName);
                break;
            case SEQ_WIN_NORMAL_SHOW_REWARDS:
                showRewardsAd();
                break;
            default:
                DebugUtils.LogError("No action defined to  : " + sequenceStep + " within Normal Sequence");
                encounteredProblem();
                break;
        }
    }

    private void processUndefinedStep(String sequenceStep)
    {
        DebugUtils.LogError("Cannot process step : " + sequenceStep + " as part of an undefined sequence");
        encounteredProblem();
    }

    /// <summary>
    /// Fallback for any unhandled step. It loads the Home scene but does not clear sequenceStep or
    /// stepArguments.
    /// </summary>
    private void encounteredProblem()
    {
        DebugUtils.LogError("Sequence state machine : Encountered a problem : current step is : " + sequenceStep + " going home as a failsafe");
        CZLoadLevel.loadLevel("Home", -1);
    }

    /// <summary>
    /// Only SampleWin and NormalWin have a start step. Anything else returns "" after logging an
    /// error.
    /// </summary>
    private String determineStartSequenceStep(Sequence startSequence)
    {
        String startStep = String.Empty;
        switch (startSequence)
        {
            case Sequence.SampleWin:
                startStep = SEQ_WIN_SAMPLE_START;
                break;
            case Sequence.NormalWin:
                startStep = SEQ_WIN_NORMAL_START;
                break;
            default:
                DebugUtils.LogError("Can not start sequence for undefined sequence");
                break;
        }

        return startStep;
    }

    /// <summary>
    /// Prefixes are checked in the order sample, normal, terminal. Example: "SEQ_TERMINAL_NOTHING"
    /// contains only "SEQ_TERMINAL_" and yields Terminal, while "" contains none, logs an error and
    /// yields Undefined.
    /// </summary>
    private Sequence determineStepSequence(String currentSequenceStep)
    {
        if (currentSequenceStep.Contains(SEQ_WIN_SAMPLE))
        {
            return Sequence.SampleWin;
        }
        else if(currentSequenceStep.Contains(SEQ_WIN_NORMAL))
        {
            return Sequence.NormalWin;
        }
        else if(currentSequenceStep.Contains(SEQ_TERMINAL))
        {
            return Sequence.Terminal;
        }

        DebugUtils.LogError("determineStepSequence : sequence undefined for : " + currentSequenceStep);
        return Sequence.Undefined;
    }

    /// <summary>
    /// Terminal and Undefined steps have no successor. They return "" after logging, and that value
    /// is then processed as Undefined.
    /// </summary>
    private String determineNextSequenceStep(String currentSequenceStep)
    {
        String nextStep = String.Empty;
        Sequence stepSequence = determineStepSequence(currentSequenceStep);

        switch (stepSequence)
        {
            case Sequence.SampleWin:
                nextStep = determineNextSampleStep(currentSequenceStep);
                break;
            case Sequence.NormalWin:
                nextStep = determineNextNormalStep(currentSequenceStep);
                break;
            default:
                DebugUtils.LogError("Can not determine next step for undefined sequence");
                break;
        }

        return nextStep;
    }

    /// <summary>
    /// After the pack upsell, the outcome is read from the arguments of the signalStepEnd call that
    /// ended it. A PurchasedPack key leads to the parent pack's first level, a
    /// ViewsAdLevelsReceived key leads to the ad-unlocked level, and neither leads to the level
    /// pack UI. PurchasedPack wins if both keys are present. Steps with no case here return "".
    /// </summary>
    private String determineNextSampleStep(String currentSequenceStep)
    {
        String nextStep = String.Empty;
        switch (currentSequenceStep)
        {
            case SEQ_WIN_SAMPLE_START:
                bool isLastLevelOfPackInLevelName = isLevelLastLevelOfPack(Application.loadedLevelName);
                if (isLastLevelOfPackInLevelName)
                {
                    nextStep = SEQ_WIN_SAMPLE_SHOW_PACK_UPSELL;
                }
                else
                {
                    nextStep = SEQ_TERMINAL_GOTO_NEXT_LEVEL_IN_PACK;
                }
                break;
            case SEQ_WIN_SAMPLE_SHOW_PACK_UPSELL:
                // The upsell step registered onAdViewDoneSample, and it is removed here on
                // whatever path ends the upsell. Removing a handler that is not subscribed leaves
                // a C# event unchanged, so this also holds when the ad callback already removed
                // it.
                unregisterToListenToNextAdSample();
                if (stepArguments != null && stepArguments.ContainsKey(StepArgs.PurchasedPack))
                {
                    nextStep = SEQ_TERMINAL_GOTO_FIRST_LEVEL_IN_PARENT_PACK;
                }
                else if (stepArguments != null && stepArguments.ContainsKey(StepArgs.ViewsAdLevelsReceived))
                {
                    nextStep = SEQ_TERMINAL_GOTO_LEVEL_UNLOCKED_BY_ADS;
                }
                else
                {
                    nextStep = SEQ_TERMINAL_GOTO_LEVEL_PACK_UI;
                }
                break;
        }

        return nextStep;
    }

    private String determineNextNormalStep(String currentSequenceStep)
    {
        String nextStep = String.Empty;
        // A NextSequenceStep argument takes priority over the step's normal successor, whatever
        // the current step is.
        if (stepArguments != null && stepArguments.ContainsKey(StepArgs.NextSequenceStep))
        {
            debugSM("Using a sequence step override from a check step");
            nextStep = stepArguments[StepArgs.NextSequenceStep];
        }
        else { 
            // Check steps have no case here because they advance only through the override they
            // pass to signalStepEnd; reaching one without an override yields "" and the Home
            // fallback. The successors of the show steps repeat the order of the check chain:
            // promotion, soundtrack, classic 1-10, three-twenty, then the first branch point.
            switch (currentSequenceStep)
            {
                case SEQ_WIN_NORMAL_START:
                    nextStep = determineNextStepNormalStart();
                    break;
                case SEQ_WIN_NORMAL_SHOW_SAMSUNG_PROMO:
                    nextStep = SEQ_WIN_NORMAL_CHECK_SOUNDTRACK_UPSELL;
                    break;
                case SEQ_WIN_NORMAL_SHOW_SOUNDTRACK_UPSELL:
                    nextStep = SEQ_WIN_NORMAL_CHECK_CLASSIC_ONE_TEN_UPSELL;
                    break;
                case SEQ_WIN_NORMAL_SHOW_CLASSIC_ONE_TEN_UPSELL:
                    nextStep = SEQ_WIN_NORMAL_CHECK_THREE_TWENTY_UPSELL;
                    break;
                case SEQ_WIN_NORMAL_SHOW_THREE_TWENTY_UPSELL:
                    nextStep = SEQ_WIN_NORMAL_FIRST_BRANCH_POINT;
                    break;
                case SEQ_WIN_NORMAL_FIRST_BRANCH_POINT:
                    nextStep = determineNextStepNormalFirstBranchPoint();
                    break;
                case SEQ_WIN_NORMAL_SHOW_CHAPTER_MASTERY:
                    nextStep = determineNextStepNormalWinChapterMastery();
                    break;
                case SEQ_WIN_NORMAL_SHOW_REWARDS:
                    nextStep = determineNextStepNormalWinChapterMasteryPostRewards();
                    break;
                case SEQ_WIN_NORMAL_CURRENT_PACK_UPSELL:
                    nextStep = SEQ_TERMINAL_GOTO_NEXT_LEVEL_IN_PACK;
                    break;
            }
        }

        return nextStep;
    }

    private String determineNextStepNormalStart()
    {
        return SEQ_WIN_NORMAL_CHECK_SAMSUNG_PROMO;
    }

    /// <summary>
    /// The soundtrack is offered only after level "4-10", matched by exact scene name.
    /// </summary>
    private String determineNextStepCheckSoundtrackUpsell()
    {
        if (Application.loadedLevelName == "4-10")
        {
            return SEQ_WIN_NORMAL_SHOW_SOUNDTRACK_UPSELL;
        }
        else
        {
            return SEQ_WIN_NORMAL_CHECK_CLASSIC_ONE_TEN_UPSELL;
        }
    }

    /// <summary>
    /// Chooses between showing the active promotions for the level's pack and moving on to the
    /// soundtrack check.
    /// </summary>
    private String determineNextStepCheckSamsungPromo()
    {
        if (shouldShowSamsungPromo(Application.loadedLevelName))
        {
            debugSM("Show samsung promo");
            return SEQ_WIN_NORMAL_SHOW_SAMSUNG_PROMO;
        }
        else
        {
            return SEQ_WIN_NORMAL_CHECK_SOUNDTRACK_UPSELL;
        }
    }
    
    /// <summary>
    /// Shown only when the conditions of shouldShowClassicOneTenUpsell hold; otherwise the
    /// three-twenty check follows.
    /// </summary>
    private String determineNextStepCheckClassicOneTenUpsell()
    {
        if (shouldShowClassicOneTenUpsell(Application.loadedLevelName))
        {
            debugSM("Show classic one ten");
            return SEQ_WIN_NORMAL_SHOW_CLASSIC_ONE_TEN_UPSELL;
        }
        else
        {
            return SEQ_WIN_NORMAL_CHECK_THREE_TWENTY_UPSELL;
        }
    }

    /// <summary>
    /// When the upsell is not due, the sequence goes straight to the first branch point.
    /// </summary>
    private String determineNextStepCheckThreeTwentyUpsell()
    {
        if (shouldShowThreeTwentyUpsell(Application.loadedLevelName))
        {
            debugSM("Show three twenty");
            return SEQ_WIN_NORMAL_SHOW_THREE_TWENTY_UPSELL;
        }
        else
        {
            return SEQ_WIN_NORMAL_FIRST_BRANCH_POINT;
        }
    }

    /// <summary>
    /// Decides where the player goes after all upsell checks. Chapter mastery comes first when it
    /// is due. Otherwise the last level of a pack leads to the level pack UI. Scene "1-20", when
    /// the chapter two unlock has not been shown, unlocks chapter 2 and also leads to the pack UI.
    /// An owned next level is loaded directly, and an unowned one is preceded by the current pack's
    /// upsell.
    /// </summary>
    private String determineNextStepNormalFirstBranchPoint()
    {
        String nextStep = String.Empty;
        debugSM("Into first branch point of normal");
        bool shouldShowChapterMastery = this.shouldShowChapterMastery(Application.loadedLevelName);

        if (shouldShowChapterMastery)
        {
            nextStep = SEQ_WIN_NORMAL_SHOW_CHAPTER_MASTERY;
        }
        else
        {
            bool isLastLevelOfPackInLevelName = isLevelLastLevelOfPack(Application.loadedLevelName);
            if (isLastLevelOfPackInLevelName)
            {
                nextStep = SEQ_TERMINAL_GOTO_LEVEL_PACK_UI;
            }
            else if (shouldShowChapterTwoUnlock())
            {
                // The unlock happens while the step is being chosen, before the pack UI is loaded.
                PlayerDataManager.DataManager.UnlockChapter(2);
                nextStep = SEQ_TERMINAL_GOTO_LEVEL_PACK_UI;
            }
            else
            {
                // Example: on "3-5" the next level is "3-6". If the player owns it, the terminal
                // step loads it. Otherwise the upsell is shown first, and its end leads to the
                // same terminal step.
                String nextLevelInPack = getNextLevelName(Application.loadedLevelName);
                bool isNextLevelOwned = IsLevelOwned(nextLevelInPack);
                if (isNextLevelOwned)
                {
                    nextStep = SEQ_TERMINAL_GOTO_NEXT_LEVEL_IN_PACK;
                }
                else
                {
                    nextStep = SEQ_WIN_NORMAL_CURRENT_PACK_UPSELL;
                }
            }
        }

        return nextStep;
    }

    /// <summary>
    /// A rewards ad is offered only if one is available and the ad listener approves it for this
    /// level's pack. If the pack lookup or the listener throws, the exception is ignored and the
    /// earlier true value stands, so the rewards step is still chosen. With no rewards ad, the
    /// sequence moves straight to the post-rewards destination.
    /// </summary>
    private String determineNextStepNormalWinChapterMastery()
    {
        String nextStep = String.Empty;
        bool rewardAdsAvailable = areRewardsAdsAvailable();
        if (rewardAdsAvailable)
        {
            try
            {
                LevelPackData packData = LevelPackDataManager.GetLevelPackDataByLevelName(Application.loadedLevelName);
                rewardAdsAvailable = AdListener.getInstance().checkWhetherToShowRewardAd(true, packData.Name);
            }
            catch (Exception) {}
        }

        if (rewardAdsAvailable)
        {
            nextStep = SEQ_WIN_NORMAL_SHOW_REWARDS;
        }
        else
        {
            nextStep = determineNextStepNormalWinChapterMasteryPostRewards();
        }

        return nextStep;
    }

    /// <summary>
    /// Destination logic shared by the end of chapter mastery and the end of the rewards ad. It
    /// matches the tail of the first branch point, including the chapter 2 unlock side effect.
    /// </summary>
    private String determineNextStepNormalWinChapterMasteryPostRewards()
    {
        String nextStep = String.Empty;

        bool isLastLevelOfPackInLevelName = isLevelLastLevelOfPack(Application.loadedLevelName);
        if (isLastLevelOfPackInLevelName)
        {
            nextStep = SEQ_TERMINAL_GOTO_LEVEL_PACK_UI;
        }
        else if (shouldShowChapterTwoUnlock())
        {
            PlayerDataManager.DataManager.UnlockChapter(2);
            nextStep = SEQ_TERMINAL_GOTO_LEVEL_PACK_UI;
        }
        else
        {
            String nextLevelInPack = getNextLevelName(Application.loadedLevelName);
            bool isNextLevelOwned = IsLevelOwned(nextLevelInPack);
            if (isNextLevelOwned)
            {
                nextStep = SEQ_TERMINAL_GOTO_NEXT_LEVEL_IN_PACK;
            }
            else
            {
                nextStep = SEQ_WIN_NORMAL_CURRENT_PACK_UPSELL;
            }
        }
        return nextStep;
    }

    /// <summary>
    /// Picks the scene to load. A stored victory level wins. Otherwise it is the computed next
    /// level, or Home when the current build index is the last in the build. Example: loadedLevel 7
    /// with levelCount 8 gives Home.
    /// </summary>
    private void gotoNextLevelInPack()
    {
        String currentLevelName = Application.loadedLevelName;
        String nextLevelName = "Home";
        String optionalVictoryLevel = String.Empty;
        if (stepArguments != null)
        {
            stepArguments.TryGetValue(StepArgs.OptionalVictoryLevel, out optionalVictoryLevel);
        }

        if (String.IsNullOrEmpty(optionalVictoryLevel))
        {
            if (Application.loadedLevel + 1 < Application.levelCount)
            {
                nextLevelName = getNextLevelName(currentLevelName);
            }
            else
            {
                nextLevelName = "Home";
            }
        }
        else
        {
            nextLevelName = optionalVictoryLevel;
        }

        // Only names with a dash are treated as game levels. The level is unlocked, and when its
        // level number is 1 (for example "4-1"), its chapter is unlocked and made the current
        // chapter before the scene loads.
        if (nextLevelName.Contains("-"))
        {
            PlayerDataManager.DataManager.UnlockLevel(nextLevelName);
            bool isBeginningOfChapter = LevelPackDataManager.GetLevelNumberIntBySceneName(nextLevelName) == 1;

            if (isBeginningOfChapter)
            {
                int chapterToUnlock = LevelPackDataManager.GetChapterPrefixIntBySceneName(nextLevelName);
                PlayerDataManager.DataManager.UnlockChapter(chapterToUnlock);
                PlayerDataManager.CurrentChapter = chapterToUnlock;
            }
        }

        CZLoadLevel.loadLevel(nextLevelName, -1);
    }

    /// <summary>
    /// Parses Application.loadedLevelName as "chapter-level" and adds one level, wrapping to level
    /// 1 of the next chapter after NUM_LEVELS_PER_CHAPTER. Example: "3-5" gives "3-6", and a
    /// chapter 3 level equal to the per-chapter count gives "4-1".
    /// </summary>
    private String getNextLevelName(String currentLevelName)
    {
        String levelName = string.Empty;

        int chapter = 0;
        int level = 0;
        GetChapterAndLevelIndex(Application.loadedLevelName, ref chapter, ref level);
        LevelPackData currentPackData = LevelPackDataManager.GetLevelPackDataByChapterPrefix(chapter.ToString());
        int nextLevel = level + 1;
        int nextChapter = chapter;
        
        if (nextLevel > LevelStore.NUM_LEVELS_PER_CHAPTER)
        {
            nextLevel = 1;
            ++nextChapter;
        }

        // Home is returned when the current chapter number is above TotalChapters, or when, in a
        // sample pack, the next level number is above NUM_LEVELS_PER_CHAPTER_SAMPLE. The wrap
        // above has already run, so a wrapped level is 1 at this point.
        if (chapter > LevelStore.TotalChapters)
        {
            levelName = "Home";
        }
        else if (currentPackData.isSamplePack())
        {
            if (nextLevel > LevelStore.NUM_LEVELS_PER_CHAPTER_SAMPLE)
            {
                levelName = "Home";
            }
            else
            {
                levelName = nextChapter + "-" + nextLevel;
            }
        }
        else
        {
            levelName = nextChapter + "-" + nextLevel;
        }

        return levelName;
    }

    /// <summary>
    /// Follows the current level's pack to its sample-pack parent and loads that pack's first
    /// level. A scene name without a dash loads nothing.
    /// </summary>
    private void gotoFirstLevelInParentPack()
    {
        String currentLevelName = Application.loadedLevelName;
        if (currentLevelName.Contains("-"))
        {
            String parentLevelPackName = LevelPackDataManager.GetLevelPackDataByLevelName(currentLevelName).SamplePackParent;
            LevelPackData parentLevelPackData = LevelPackDataManager.GetLevelPackData(parentLevelPackName);

            String firstLevelInParentPack = parentLevelPackData.getFirstLevelInPack();
            CZLoadLevel.loadLevel(firstLevelInParentPack, -1);
        }
    }

    private void gotoLevelPackUI()
    {
        CZLoadLevel.loadLevel("LevelPackUI", -1);
    }

    /// <summary>
    /// Loads the level named by the ad reward, or Home if that key is absent.
    /// </summary>
    private void gotoLevelUnlockedByAds()
    {
        if(stepArguments != null && stepArguments.ContainsKey(StepArgs.ViewsAdLevelsReceived) )
        {
            String level = stepArguments[StepArgs.ViewsAdLevelsReceived];
            CZLoadLevel.loadLevel(level, -1);
        }
        else
        {
            CZLoadLevel.loadLevel("Home", -1);
        }
    }

    /// <summary>
    /// Shows the parent pack's free-levels-completed upsell and then listens for the next ad
    /// result. An ad watched from that dialog therefore ends the step through onAdViewDoneSample.
    /// </summary>
    private void showParentPackUpsell(String levelName)
    {
        if (levelName.Contains("-"))
        {
            String levelPackName = LevelPackDataManager.GetLevelPackDataByLevelName(levelName).SamplePackParent;
            LevelPackData levelPackData = LevelPackDataManager.GetLevelPackData(levelPackName);
            showPackUpsell(levelPackData.FreeLevelsCompletedUpsellPrefab);
            registerToListenToNextAdSample();
        }
    }

    /// <summary>
    /// Shows the same kind of upsell, but for the pack that holds the current level, and registers
    /// no ad listener.
    /// </summary>
    private void showCurrentPackUpsell(String levelName)
    {
        if (levelName.Contains("-"))
        {
            LevelPackData levelPackData = LevelPackDataManager.GetLevelPackDataByLevelName(levelName);
            showPackUpsell(levelPackData.FreeLevelsCompletedUpsellPrefab);
        }
    }

    /// <summary>
    /// Records mastery as shown for the level's chapter before showing the dialog, so later mastery
    /// checks see it as shown. The dialog is told whether this is the pack's last chapter, found by
    /// comparing the parsed chapter number with the pack's last chapter converted to an integer.
    /// </summary>
    private void markAndShowChapterMastery(String levelName)
    {
        if (levelName.Contains("-"))
        {
            int chapter = -1;
            int level = -1;
            GetChapterAndLevelIndex(levelName, ref chapter, ref level);
            PlayerDataManager.setHaveShownMasteryForChapter(chapter);

            bool isLastChapterinPack = false;
            String lastChapterInPack = LevelPackDataManager.GetLevelPackDataByLevelName(levelName).getLastChapterInPack();
            int lastChapter = Convert.ToInt32(lastChapterInPack);
            isLastChapterinPack = chapter == lastChapter;
            showChapterMastery(isLastChapterinPack);
        }
    }

    /// <summary>
    /// True only on scene "1-20" when the chapter 2 unlock has not been shown.
    /// </summary>
    private bool shouldShowChapterTwoUnlock()
    {
        return Application.loadedLevelName == "1-20" && !PlayerDataManager.checkHaveShownChapterUnlock(2);
    }

    /// <summary>
    /// Each check method computes its successor and ends itself at once by passing that successor
    /// as a NextSequenceStep override. The next step is therefore processed inside this call.
    /// </summary>
    private void checkSoundtrackUpsell()
    {
        String nextStep = determineNextStepCheckSoundtrackUpsell();
        Dictionary<StepArgs, String> args = new Dictionary<StepArgs, String>();
        args.Add(StepArgs.NextSequenceStep, nextStep);
        signalStepEnd(args);
    }

    private void checkSamsungPromo()
    {
        String nextStep = determineNextStepCheckSamsungPromo();
        Dictionary<StepArgs, String> args = new Dictionary<StepArgs, String>();
        args.Add(StepArgs.NextSequenceStep, nextStep);
        signalStepEnd(args);
    }

    private void checkClassicOneTenUpsell()
    {
        String nextStep = determineNextStepCheckClassicOneTenUpsell();
        Dictionary<StepArgs, String> args = new Dictionary<StepArgs, String>();
        args.Add(StepArgs.NextSequenceStep, nextStep);
        signalStepEnd(args);
    }

    private void checkThreeTwentyUpsell()
    {
        String nextStep = determineNextStepCheckThreeTwentyUpsell();
        Dictionary<StepArgs, String> args = new Dictionary<StepArgs, String>();
        args.Add(StepArgs.NextSequenceStep, nextStep);
        signalStepEnd(args);
    }

    /// <summary>
    /// Passes no arguments, so no override is stored and determineNextNormalStep runs the first
    /// branch point's own decision. Keeping the earlier override, which named this step, would
    /// select this step again.
    /// </summary>
    private void checkFirstBranch()
    {
        signalStepEnd();
    }

    /// <summary>
    /// False for names without a dash. Otherwise the result is an exact string match with the
    /// pack's last level.
    /// </summary>
    private bool isLevelLastLevelOfPack(String levelName)
    {
        bool isLastLevelOfPackInLevelName = false;

        if (levelName.Contains("-"))
        {
            if( levelName == LevelPackDataManager.GetLevelPackDataByLevelName(levelName).getLastLevelInPack())
            {
                isLastLevelOfPackInLevelName = true;
            }                
        }

        return isLastLevelOfPackInLevelName;
    }

    /// <summary>
    /// On iPhone, only levels whose number is a multiple of 5 qualify (10 does, 12 does not). On
    /// Android every level qualifies, and other platforms never do. The result is true when the
    /// promotion manager lists at least one active promotion for the pack's ID. Errors are logged
    /// and leave the result false.
    /// </summary>
    private bool shouldShowSamsungPromo(String levelName)
    {
        bool shouldShowPromo = false;
        int levelNumber = LevelPackDataManager.GetLevelNumberIntBySceneName(levelName);
        if ((Application.platform == RuntimePlatform.IPhonePlayer && levelNumber % 5 == 0)
            || Application.platform == RuntimePlatform.Android)
        {
            LevelPackData packData = LevelPackDataManager.GetLevelPackDataByLevelName(levelName);
            try
            {
                PromotionManager promotionManager = ColorZenGameEngine.Instance.PromotionManager;
                List<Promotions.Promotion> samsungPromotions = promotionManager.GetActiveSamsungPromotions(packData.ID);

                //get first promo
                foreach (Promotions.Promotion promotion in samsungPromotions)
                {
                    shouldShowPromo = true;
                    break;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Error while parsing promotions for a level pack: " + e.Message);
            }
        }

        return shouldShowPromo;
    }

    /// <summary>
    /// True only for scene "1-10" when the player does not own the classic pack.
    /// </summary>
    private bool shouldShowClassicOneTenUpsell(String levelName)
    {
        bool shouldShowClassicOneTenUpsell = false;
        
        bool playerOwnsClassicPack = PlayerDataManager.checkPlayerOwnsPack(LevelPackIdentifier.CLASSIC);
        shouldShowClassicOneTenUpsell = levelName == "1-10" && !playerOwnsClassicPack;

        return shouldShowClassicOneTenUpsell;
    }
    
    /// <summary>
    /// Every condition must hold: the player owns the current pack; a next highest-priority unowned
    /// pack exists and is not a sample pack; the level is in the pack's third chapter; and its
    /// number equals NUM_LEVELS_PER_CHAPTER. Convert.ToInt32 throws if the level number part is not
    /// numeric.
    /// </summary>
    private bool shouldShowThreeTwentyUpsell(String levelName)
    {
        bool shouldShowThreeTwenty = false;
        LevelPackData currentLevelPackData = LevelPackDataManager.GetLevelPackDataByLevelName(levelName);
        LevelPackData nextLevelPackData = LevelPackDataManager.getNextHighestPriorityUnOwnedLevelPack();

        String chapterPrefix = LevelPackDataManager.GetChapterPrefixBySceneName(levelName);
        String levelNumber = LevelPackDataManager.GetLevelNumberBySceneName(levelName);
        int actualLevelNumber = Convert.ToInt32(levelNumber);
        String thirdChapterInPack = currentLevelPackData.getThirdChapterInPack();
        shouldShowThreeTwenty = PlayerDataManager.checkPlayerOwnsPack(currentLevelPackData)
                                &&  nextLevelPackData != null
                                && !nextLevelPackData.isSamplePack()
                                && chapterPrefix == thirdChapterInPack
                                && actualLevelNumber == LevelStore.NUM_LEVELS_PER_CHAPTER;//(the last level of the chapter) 
                            
        return shouldShowThreeTwenty;
    }

    /// <summary>
    /// Mastery is due when the level's chapter is fully completed and the shown flag read for
    /// PlayerDataManager.CurrentChapter is not yet set.
    /// </summary>
    private bool shouldShowChapterMastery(String levelName)
    {
        bool shouldShowChapterMastery = false;

        String chapter = LevelPackDataManager.GetChapterPrefixBySceneName(levelName);
        bool isChapterMastered = PlayerDataManager.isEntireChapterCompleted(chapter);
        bool hasMasteredChapter = PlayerDataManager.checkHaveShownMasteryForChapter(PlayerDataManager.CurrentChapter);
        shouldShowChapterMastery = isChapterMastered && !hasMasteredChapter;

        return shouldShowChapterMastery;
    }

    private bool checkHaveMoreLevelsToGain()
    {
        return PlayerDataManager.checkHaveMoreLevelsToGain();
    }

    private Boolean IsLevelOwned(String levelName)
    {
        return PlayerDataManager.DataManager.IsLevelOwned(levelName);
    }

    private void showPackUpsell(String prefabName)
    {
        CZGui.Instance.showDialogByPrefabName(prefabName, false);
    }

    private void showChapterMastery(Boolean isLastChapterInPack)
    {
        CZGui.Instance.showChapterMasteryDialog(isLastChapterInPack);
    }

    /// <summary>
    /// Example: "3-12" gives 3 and 12. "1-2-3" gives 1 and 2, because only the first two parts are
    /// read. A name without a dash gives -1 and -1. Int32.Parse throws on a non-numeric part.
    /// </summary>
    private void GetChapterAndLevelIndex(String levelName, ref int chapterNum, ref int levelNum)
    {
        if (levelName.Contains("-"))
        {
            String[] displaylevel = levelName.Split('-');
            chapterNum = Int32.Parse(displaylevel[0]);
            levelNum = Int32.Parse(displaylevel[1]);
        }
        else
        {
            chapterNum = -1;
            levelNum = -1;
        }
    }

    private bool areRewardsAdsAvailable(){
        return AdRewardManager.isAnyAdAvailable(AdTypes.Rewards);
    }

    /// <summary>
    /// Subscribes before requesting the ad, so the handler is in place when requestWatchAd runs.
    /// The reward type becomes Levels while the player still has levels to gain, and Skips
    /// otherwise.
    /// </summary>
    private void showRewardsAd()
    {
        debugSM("Showing rewards ad");
        registerToListenToNextAd();
        AdRewardTypes rewardType;
        bool isPromoAdAvailable = false;
        bool playerHasLevelsToGain = checkHaveMoreLevelsToGain();
        if (isPromoAdAvailable)
        {
            rewardType = AdRewardTypes.None_Promo_Samsung;
        }
        else if (playerHasLevelsToGain)
        {
            rewardType = AdRewardTypes.Levels;
        }
        else
        {
            rewardType = AdRewardTypes.Skips;
        }

        AdRewardManager.requestWatchAd(AdTypes.Rewards, rewardType);
    }

    protected void registerToListenToNextAd()
    {
        AdRewardManager.AdRewardManagerOnAdDone += onAdViewDone;
    }

    protected void unregisterToListenToNextAd()
    {
        AdRewardManager.AdRewardManagerOnAdDone -= onAdViewDone;
    }

    protected void registerToListenToNextAdSample()
    {
        AdRewardManager.AdRewardManagerOnAdDone += onAdViewDoneSample;
    }

    protected void unregisterToListenToNextAdSample()
    {
        AdRewardManager.AdRewardManagerOnAdDone -= onAdViewDoneSample;
    }

    /// <summary>
    /// Unsubscribes first, so one ad ends the step only once. A LevelRewardAdView result shows the
    /// free level dialog and does not advance the sequence here. Any other result ends the rewards
    /// step with RewardsAdCompleted set, and the sequence then moves to the post-rewards
    /// destination.
    /// </summary>
    protected void onAdViewDone(object sender, AdViewResult e)
    {
        debugSM("Ad view done for sequence machine");
        unregisterToListenToNextAd();
        Dictionary<StepArgs, String> args = new Dictionary<StepArgs, String>();
        if (e.result)
        {
            args.Add(StepArgs.RewardsAdCompleted, "true");
        }
        else
        {
            args.Add(StepArgs.RewardsAdCompleted, "false");
        }
        LevelRewardAdView levelRewardAdView = e as LevelRewardAdView;
        if (levelRewardAdView != null)
        {
            FreeLevelFromAdDialog popUp = new FreeLevelFromAdDialog(e.adType, levelRewardAdView.levelsRewarded);
            popUp.ShowDialog();
        }
        else
        {
            signalStepEnd(args);
        }
    }

    /// <summary>
    /// Handles the ad result for the sample upsell. A failed ad, or a successful one without level
    /// rewards, ends the step with no arguments, which leads to the level pack UI. A successful
    /// level reward shows the free level dialog and does not call signalStepEnd here.
    /// </summary>
    protected void onAdViewDoneSample(object sender, AdViewResult e)
    {
        debugSM("Ad view done for sequence machine for sample pack watch");
        unregisterToListenToNextAdSample();
        Dictionary<StepArgs, String> args = new Dictionary<StepArgs, String>();
        LevelRewardAdView levelRewardAdView = e as LevelRewardAdView;
        if (e.result)
        {
            if (levelRewardAdView != null)
            {
                //retrieve level rewarded
                String lvlReceived = levelRewardAdView.levelsRewarded[0];
                args.Add(StepArgs.ViewsAdLevelsReceived, lvlReceived);

                FreeLevelFromAdDialog popUp = new FreeLevelFromAdDialog(e.adType, levelRewardAdView.levelsRewarded);
                popUp.ShowDialog();
            }
            else
            {
                signalStepEnd(args);
            }
        }
        else if (!e.result)
        {
            //else send he unsuccesull ad
            signalStepEnd(args);
        }
    }

    /// <summary>
    /// Shows the soundtrack upsell dialog by prefab name. As with the other show steps, the
    /// sequence waits for an outside signalStepEnd.
    /// </summary>
    private void showSoundtrackUpsell()
    {
        CZGui.Instance.showDialogByPrefabName("SoundtrackUpsellDialog", false);
    }

    /// <summary>
    /// Instantiates one dialog prefab per active promotion, loaded from Resources by the
    /// promotion's ResourceId, and records the longest child animation time. The sequence then
    /// resumes without an outside signalStepEnd. An exception resets the wait to 0.
    /// </summary>
    private void showSamsungPromo()
    {
        float longestDelay = 0;
        string _levelName = Application.loadedLevelName;
        LevelPackData packData = LevelPackDataManager.GetLevelPackDataByLevelName(_levelName);
        try
        {
            PromotionManager promotionManager = ColorZenGameEngine.Instance.PromotionManager;
            List<Promotions.Promotion> samsungPromotions = promotionManager.GetActiveSamsungPromotions(packData.ID);

            foreach (Promotions.Promotion promotion in samsungPromotions)
            {
                string prefabName = promotion.ResourceId;
                
                GameObject promoDialog = UnityEngine.Object.Instantiate(Resources.Load(prefabName)) as GameObject;
                if (promoDialog != null)
                    longestDelay = Mathf.Max(longestDelay, promoDialog.GetLongestAnimTimeInChildren());
            }

        }
        catch (Exception e)
        {
            Debug.LogError("Error while parsing promotions for a level pack: " + e.Message);
            longestDelay = 0;
        }

        // The class has no base type, so the coroutine is hosted on the game engine instance. When
        // the wait ends, the soundtrack check runs while sequenceStep is still the promotion show
        // step; it advances through its own override, so the stale step is not read.
        ColorZenGameEngine.Instance.StartCoroutine(waitForPromoAnimToBeDone(longestDelay));

    }

    private IEnumerator waitForPromoAnimToBeDone(float delay)
    {
        yield return new WaitForSeconds(delay);
        checkSoundtrackUpsell();
    }

    /// <summary>
    /// True only on a chapter's last level (number equal to NUM_LEVELS_PER_CHAPTER) when a rewards
    /// ad is available. A last level without an ad logs the unavailability under "PROMO_AD".
    /// </summary>
    private bool ShouldShowPromotionalRewardsAd(String levelName)
    {
        bool showPromoAd = false;
        bool ads = AdRewardManager.isAnyAdAvailable(AdTypes.Rewards);
        String levelNumber = LevelPackDataManager.GetLevelNumberBySceneName(levelName);
        int actualLevelNumber = Convert.ToInt32(levelNumber);
        if (actualLevelNumber == LevelStore.NUM_LEVELS_PER_CHAPTER)
        {
            if (ads)
            {
                showPromoAd = true;
            }
            else
            {
                StatLogger.getInstance().logRewardsAdAvailability(false, "PROMO_AD");
            }
        }
        
        return showPromoAd;
    }

    /// <summary>
    /// Opens the classic first-ten-levels upsell, after which the sequence waits for an outside
    /// signalStepEnd.
    /// </summary>
    private void showClassicOneTenUpsell()
    {
        SpawnSpecialFirstTenLevelsClassicUpsellScrim();
    }

    private void SpawnSpecialFirstTenLevelsClassicUpsellScrim()
    {
        CZGui.Instance.showSpecialFirstTenLevelsInLevelClassicUpSell();
    }

    /// <summary>
    /// If the player owns the current pack, the upsell is for the next highest-priority unowned
    /// pack instead. shouldShowThreeTwentyUpsell requires that ownership, so on the normal path the
    /// other pack is the one shown.
    /// </summary>
    private void showThreeTwentyUpsell()
    {
        string _levelName = Application.loadedLevelName;
        LevelPackData packData = LevelPackDataManager.GetLevelPackDataByLevelName(_levelName);

        if (PlayerDataManager.checkPlayerOwnsPack(packData)) {
            packData = LevelPackDataManager.getNextHighestPriorityUnOwnedLevelPack();
        }

        CZGui.Instance.showDialogByPrefabName(packData.PackUpsellPrefab, false);
    }

    private void debugSM(String message)
    {
    }
}
