/*
 * Exercises gameplay through the Game and Host helpers: each test starts the game, loads a level
 * whose shapes are built in a callback, drives input with taps and drags, and advances time with
 * Host.Run or Host.Step before asserting on shapes, saved progress and the loaded scene. Two
 * helpers play a fixed layout that either loses (red onto green) or wins (red onto blue). A third
 * helper chains two losses so that the skip offer appears. Shapes made in the LoadLevel callback
 * are captured in locals and are read only after LoadLevel returns.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>Drags red into green in a level whose win colour is blue, and waits for the loss.</summary>
    private static void PlayALosingLevel(string level)
    {
        // Stays null until the LoadLevel callback runs, so the Drag below needs that callback to
        // have run before LoadLevel returns.
        Shape red = null;
        Game.LoadLevel(level, 1, () =>
        {
            // The last MakeShape argument picks a palette entry;
            // DragMovesTheShapeAndItsLinkedShapes asserts that index 0 gives Palette[0] and that,
            // with 1 as the second LoadLevel argument, the win colour is Palette[1].
            red = Game.MakeShape("Red", new Vector3(-3, 0, 0), 0);
            Game.MakeShape("Green", new Vector3(1, 0, 0), 2);
        });
        Game.Drag(red.gameObject, new Vector3(2, 0, 0));
        // 1.5 seconds lets the loss play out; LostLevelCountsTheFail expects the consecutive-fail
        // count to have gone up once this returns.
        Host.Run(1.5f);
    }

    /// <summary>Drags red into blue in a level whose win colour is blue, and waits out the win and its screenshot prompt.</summary>
    internal static void PlayAWinningLevel(string level, string optionalVictoryLevel = "")
    {
        Shape red = null;
        Game.LoadLevel(level, 1, () =>
        {
            red = Game.MakeShape("Red", new Vector3(-3, 0, 0), 0);
            Game.MakeShape("Blue", new Vector3(1, 0, 0), 1);
        }).optionalVictoryLevel = optionalVictoryLevel;
        Game.Drag(red.gameObject, new Vector3(2, 0, 0));
        // This is longer than the 2.5 seconds after which WonLevelIsCompleted still finds the
        // camera button up.
        Host.Run(5f);
    }

    [Fact]
    public void DragMovesTheShapeAndItsLinkedShapes()
    {
        Game.Start();
        Shape dragged = null, linked = null, other = null;
        Game.LoadLevel("1-1", 1, () =>
        {
            dragged = Game.MakeShape("Dragged", new Vector3(-5, 0, 0), 0);
            linked = Game.MakeShape("Linked", new Vector3(-5, -3, 0), 2);
            other = Game.MakeShape("Other", new Vector3(5, 3, 0), 1);
            // The set links dragged and linked with mirrorX. Dragging the first shape right
            // therefore moves the second left: dragged passes x = -3.5 and linked passes x = -6.5,
            // while linked keeps y = -3.
            var links = new GameObject("Links").AddComponent<LinkedShapesSet>();
            links.shapesInSet = new System.Collections.Generic.List<Shape> { dragged, linked };
            // The control and target lists are left empty; only shapesInSet takes part here.
            links.controlShapesInSet = new System.Collections.Generic.List<Shape>();
            links.targetShapesInSet = new System.Collections.Generic.List<Shape>();
            links.mirrorX = true;
        });

        Game.Drag(dragged.gameObject, new Vector3(-2, 0, 0));
        Assert.True(dragged.transform.position.x > -3.5f);
        Assert.True(linked.transform.position.x < -6.5f);
        Assert.Equal(-3f, linked.transform.position.y, 3);
        // A static flag that the mirrored move sets.
        Assert.True(Shape.UsedReflectionAbility);
        Assert.Equal(Game.Palette[0], dragged.CurrentColor);
        Assert.Equal(Game.Palette[1], ShapeManager.Instance.WinColor);
    }

    [Fact]
    public void DoubleTapShieldsAShapeAndHittingItEndsTheDrag()
    {
        Game.Start();
        Shape mover = null, shielded = null;
        Game.LoadLevel("1-1", 1, () =>
        {
            mover = Game.MakeShape("Mover", new Vector3(-4, 0, 0), 0);
            shielded = Game.MakeShape("Shielded", new Vector3(0, 0, 0), 1);
        });
        // A tap on another shape within the double-tap time shields neither.
        Game.Tap(mover.gameObject);
        Game.Tap(shielded.gameObject);
        // The taps fell on two different shapes, so neither counts as a double tap.
        Assert.False(mover.isShieldActive());
        // A second tap on the same shape within the double-tap time raises its shield.
        Game.Tap(shielded.gameObject);
        Assert.True(shielded.isShieldActive());
        Host.Run(1f);

        // The drag aims mover through the shielded shape at x = 0. Both shapes stay alive, and
        // mover's speed stays at or below 3, so the hit ended the drag instead of merging them.
        Game.Drag(mover.gameObject, new Vector3(6, 0, 0), 20, false);
        Assert.True(mover.isAlive);
        Assert.True(shielded.isAlive);
        Assert.True(mover.rigidbody.velocity.magnitude <= 3f);
    }

    [Fact]
    public void WonLevelIsCompletedAndTheNextLevelLoads()
    {
        Game.Start();
        Host.Levels.AddRange(new[] { "1-1", "1-2" });
        Shape red = null, blue = null;
        Game.LoadLevel("1-1", 1, () =>
        {
            red = Game.MakeShape("Red", new Vector3(-3, 0, 0), 0);
            blue = Game.MakeShape("Blue", new Vector3(1, 0, 0), 1);
        });

        Game.Drag(red.gameObject, new Vector3(2, 0, 0));
        // Blue is absorbed as soon as the drag ends, before any time passes.
        Assert.False(blue.isAlive);
        Host.Run(1.5f);
        // IsLevelCompleted takes chapter and level, here 1 and 1 for "1-1".
        Assert.True(PlayerDataManager.DataManager.IsLevelCompleted(1, 1));
        // The screenshot prompt stays up until a tap; then the sequence goes on.
        Host.Run(1f);
        Assert.NotNull(GameObject.Find("CameraButton"));
        // Any tap dismisses the prompt; the tapped shape is already gone. Within 0.2 seconds the
        // next name in Host.Levels, "1-2", is loaded.
        Game.Tap(blue.gameObject);
        Host.Run(0.2f);
        Assert.Equal("1-2", Application.loadedLevelName);
        // The win colour, Palette[1], is carried into the next level.
        Assert.Equal(Game.Palette[1], LevelColorTransitionManager.previousLevelColor);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void WonLevelWithAVictoryLevelGoesThere()
    {
        Game.Start();
        Host.Levels.AddRange(new[] { "Home", "1-1", "1-2" });
        PlayAWinningLevel("1-1", "Home");
        Assert.Equal("Home", Application.loadedLevelName);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void LastSampleLevelWonOffersTheParentPackWhichSellsAndClosesToThePacks()
    {
        Game.Start();
        PlayAWinningLevel("13-10");
        Assert.NotNull(CZGui.Instance.getDialogInSceneByName("NaturePackUpsellDialog"));

        // The bundle-offer flag is set before the buy tap, so the purchase path runs with that
        // offer already marked as seen.
        CZPlayerData.SetInt("HAS_SEEN_BUNDLE_OFFER", 1);
        Game.Tap("BuyPackButton");
        // Completes the pending purchase of "levelpack1", which the test expects to grant
        // ownership of the NATURE pack.
        Billing.Pay("levelpack1");
        Assert.True(PlayerDataManager.checkPlayerOwnsPack("NATURE"));

        Game.Tap("CloseIcon");
        // One frame lets the close load the pack screen.
        Host.Step();
        Assert.Equal("LevelPackUI", Application.loadedLevelName);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void LostLevelCountsTheFailThenShowsTheHelpAfterRepeatedFails()
    {
        Game.Start();
        for (int attempt = 1; attempt <= 2; attempt++)
        {
            PlayALosingLevel("1-15");
            // Each loss raises the consecutive-fail count by one: 1, then 2. After the second loss
            // the border-colour tutorial animation has been spawned.
            Assert.Equal(attempt, ShapeManager.Instance.FailCounter.GetConsecutiveFails());
        }
        Assert.NotNull(GameObject.Find("InGameBorderColorTutorialAnimation(Clone)"));

        Game.LoadLevel("1-13");
        // Loading a different level resets the count to 0.
        Assert.Equal(0, ShapeManager.Instance.FailCounter.GetConsecutiveFails());
    }

    [Fact]
    public void FirstFailShowsTheFailedLevelDialogWhoseReplayReloads()
    {
        Game.Start();
        PlayALosingLevel("1-12");
        Assert.NotNull(GameObject.Find("FailedLevelDialog(Clone)"));

        Game.Tap("ReplayIcon");
        Host.Step();
        Assert.Equal(1, CZLoadLevel.Reloads);
    }

    /// <summary>Loses 7-5 twice, so that the fail dialog offers the skip, with 7-6 owned.</summary>
    private static void LoseTwiceWhereASkipIsOffered()
    {
        Host.Levels.AddRange(new[] { "7-5", "7-6" });
        PlayALosingLevel("7-5");
        // Level 7-6 is owned between the two losses; the second fail dialog then shows the skip
        // upsell.
        PlayerDataManager.DataManager.OwnLevel(7, 6);
        PlayALosingLevel("7-5");
        Assert.NotNull(GameObject.Find("SkipUpsell"));
    }

    [Fact]
    public void SkipButtonUsesASkipMarksTheLevelAndLoadsTheNext()
    {
        Game.Start();
        LoseTwiceWhereASkipIsOffered();
        int skips = PlayerDataManager.DataManager.AvailableSkips;

        Game.Tap("SkipButton");
        Host.Step();
        // One tap uses exactly one skip, records 7-5 as skipped and moves on to 7-6.
        Assert.Equal(skips - 1, PlayerDataManager.DataManager.AvailableSkips);
        Assert.True(PlayerDataManager.DataManager.HasLevelBeenSkipped(7, 5));
        Assert.Equal("7-6", Application.loadedLevelName);
    }

    [Fact]
    public void SkipButtonWithoutSkipsOpensTheSkipPurchasesWhichEndUnpaid()
    {
        Game.Start();
        LoseTwiceWhereASkipIsOffered();
        PlayerDataManager.DataManager.AvailableSkips = 0;

        Game.Tap("SkipButton");
        Assert.NotNull(CZGui.Instance.getDialogInSceneByName(CZGui.DIALOG_PREFABNAME_SKIP_PURCHASES_DIALOG));
        Game.Tap("BuySkipPack10Button");
        Host.Run(0.2f);
        // The purchase is never paid through Billing, so the skip count stays at 0 and the scene
        // stays on 7-5.
        Assert.Equal(0, PlayerDataManager.DataManager.AvailableSkips);
        Assert.Equal("7-5", Application.loadedLevelName);
    }
}
