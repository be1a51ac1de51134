/*
 * Builds minimal scenes in code and checks the screens' controllers. SceneButton, ChapterPanel and
 * LoadLevelSelect assemble GameObjects in the shape each component expects. Where a root is first
 * made inactive, it is switched on only after its children and fields are set, so startup code
 * sees the whole hierarchy. Tests load a scene with Game.Load, step frames, tap or drag through
 * Host, and assert on the loaded scene name, active children, sprites and events recorded in
 * GA.SentEvents.
 */
using UnityEngine;
using Xunit;

public class ScreensTests
{
    /// <summary>
    /// tk2dButton sends "onButtonDown" to its own object, where tk2dSceneSelectorButton acts on
    /// LevelToLoad; the BoxCollider gives taps something to hit.
    /// </summary>
    private static tk2dSceneSelectorButton SceneButton(string name, string levelToLoad, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        var button = go.AddComponent<tk2dButton>();
        button.targetObject = go;
        button.messageName = "onButtonDown";
        var selector = go.AddComponent<tk2dSceneSelectorButton>();
        // Takes a scene name or one of the keywords the tests use, "BackFromHelp" and "Reload".
        selector.LevelToLoad = levelToLoad;
        return selector;
    }

    [Fact]
    public void SplashLoadsHomeAfterItsDelay()
    {
        Game.Start();
        GA.SentEvents.Clear();
        Game.Load("LAGLogo", () => new GameObject("Logo").AddComponent<LAGLogoLoaderComponent>());
        // At 1.3 seconds the logo is still showing; by 1.7 seconds Home has loaded.
        Host.Run(1.3f);
        Assert.Equal("LAGLogo", Application.loadedLevelName);
        Host.Run(0.4f);
        Assert.Equal("Home", Application.loadedLevelName);
        // The load time counts from the load's own stamp, and the stand-in loads at once.
        Assert.Contains("Design:" + Stats.LOAD_TIME + "Home:0", GA.SentEvents);
    }

    [Fact]
    public void HelpFromALevelReturnsToItAndReloadCountsAReplay()
    {
        Game.Start();
        Game.Load("3-4", () => SceneButton("Help", "Help", Vector3.zero));
        Game.Tap("Help");
        Assert.Equal("Help", Application.loadedLevelName);
        // Opening Help from 3-4 records 3-4 as the scene to return to.
        Assert.Equal("3-4", PlayerDataManager.ReturnToSceneFromHelp);

        Game.Load("Help", () => SceneButton("Back", "BackFromHelp", Vector3.zero));
        Game.Tap("Back");
        Assert.Equal("3-4", Application.loadedLevelName);
        // Going back loads the recorded scene and clears the record.
        Assert.Equal(string.Empty, PlayerDataManager.ReturnToSceneFromHelp);

        Game.Load("3-4", () => SceneButton("Replay", "Reload", Vector3.zero));
        Game.Tap("Replay");
        Assert.Equal("3-4", Application.loadedLevelName);
        // A reload stays on 3-4 and counts one replay.
        Assert.Equal(1, CZLoadLevel.Reloads);
    }

    private static ChapterParentController ChapterPanel(string pack)
    {
        var panel = new GameObject(pack);
        // The panel stays inactive while its children are added, so the controller's startup finds
        // them all.
        panel.SetActive(false);
        var controller = panel.AddComponent<ChapterParentController>();
        controller.chapterPackIdentifier = pack;
        foreach (string child in new[] { "LevelLockedPanel", "ChapterButtons", "SwipeToMorePacks" })
            new GameObject(child).transform.parent = panel.transform;
        var buttons = panel.transform.Find("ChapterButtons");
        // The upsell sits under ChapterButtons, so it is shown or hidden along with the buttons.
        new GameObject("LevelPackUI_BuyPackUpsell").transform.parent = buttons;
        panel.SetActive(true);
        return controller;
    }

    [Fact]
    public void ChapterSelectShowsAnOwnedPackOpenAndALockedOneClosed()
    {
        Game.Start();
        ChapterParentController owned = null, locked = null;
        Game.Load("LevelPackUI", () =>
        {
            // Ownership is granted inside the callback, before the panels are switched on.
            PlayerDataManager.GainOwnershipOfPack("NATURE");
            owned = ChapterPanel("NATURE");
            locked = ChapterPanel("SEASONS");
        });
        Host.Step();
        // An owned pack hides its locked panel and shows its buttons and swipe hint; the locked
        // pack shows the reverse.
        Assert.False(owned.transform.Find("LevelLockedPanel").gameObject.activeSelf);
        Assert.True(owned.transform.Find("ChapterButtons").gameObject.activeSelf);
        Assert.True(owned.transform.Find("SwipeToMorePacks").gameObject.activeSelf);
        Assert.True(locked.transform.Find("LevelLockedPanel").gameObject.activeSelf);
        Assert.False(locked.transform.Find("ChapterButtons").gameObject.activeSelf);
        Assert.False(locked.transform.Find("SwipeToMorePacks").gameObject.activeSelf);
    }

    /// <summary>The current chapter's level select as its scene holds it: a row of level buttons numbered from 1.</summary>
    private static LevelSelectButton[] LoadLevelSelect(int count, System.Action before = null)
    {
        LevelSelectButton[] buttons = new LevelSelectButton[count];
        Game.Load("LevelSelectScene", () =>
        {
            if (before != null) before();
            var screen = new GameObject("LevelSelect");
            // Kept inactive until every button exists, for the same reason as the chapter panel.
            screen.SetActive(false);
            screen.AddComponent<LevelSelectScreen>();
            var row = new GameObject("Row");
            row.transform.parent = screen.transform;
            for (int i = 0; i < count; i++)
            {
                var button = new GameObject("Level" + (i + 1));
                button.transform.parent = row.transform;
                // Buttons sit 2 units apart along x, so a tap lands on exactly one collider.
                button.transform.position = new Vector3(2 * i, 0, 0);
                button.AddComponent<BoxCollider>();
                button.AddComponent<tk2dSprite>();
                var tk2d = button.AddComponent<tk2dButton>();
                tk2d.targetObject = button;
                tk2d.messageName = "onButtonDown";
                buttons[i] = button.AddComponent<LevelSelectButton>();
                // The bare numbers "1", "2" and so on are rewritten by the screen into
                // chapter-level names, "5-1" in chapter 5.
                buttons[i].LevelToLoad = (i + 1).ToString();
                buttons[i].LevelSelectNumber = new GameObject("Number");
                buttons[i].LevelSelectNumber.AddComponent<tk2dSprite>();
                buttons[i].LevelLastPlayed = new GameObject("LastPlayed");
                // Hidden at first; the test expects only the last played level's marker to be
                // switched on.
                buttons[i].LevelLastPlayed.SetActive(false);
            }
            screen.SetActive(true);
        });
        // One frame lets the screen set up its buttons.
        Host.Step();
        return buttons;
    }

    [Fact]
    public void LevelSelectNamesItsButtonsAndMarksTheLastPlayedLevel()
    {
        Game.Start();
        PlayerDataManager.CurrentChapter = 5;
        LevelSelectButton[] buttons = LoadLevelSelect(3, () =>
        {
            PlayerDataManager.GainOwnershipOfPack("NATURE");
            // 5-2 is unlocked and last played. Button index 2, for 5-3, is expected to show the
            // CircleButtonLocked sprite with its collider off.
            PlayerDataManager.DataManager.UnlockLevel(5, 2);
            PlayerDataManager.setLastPlayedLevel("5-2");
        });
        Assert.Equal("5-1", buttons[0].LevelToLoad);
        Assert.True(buttons[1].LevelLastPlayed.activeSelf);
        Assert.False(buttons[0].LevelLastPlayed.activeSelf);
        Assert.Equal("CircleButtonLocked", buttons[2].GetComponent<tk2dSprite>().CurrentSprite.name);
        Assert.False(buttons[2].collider.enabled);

        Game.Tap(buttons[1].gameObject);
        Assert.Equal("5-2", Application.loadedLevelName);
    }

    [Fact]
    public void FirstLevelTappedOnAFreshLevelSelectIsTheNewPlayersFirstClick()
    {
        Game.Start();
        PlayerDataManager.CurrentChapter = 1;
        LevelSelectButton[] buttons = LoadLevelSelect(1);
        // Cleared after the load, so only events from the tap are checked.
        GA.SentEvents.Clear();

        Game.Tap(buttons[0].gameObject);
        Assert.Contains("Quality:NUE:" + NueEvent.FIRST_LEVEL_CLICKED, GA.SentEvents);
        Assert.Equal("1-1", Application.loadedLevelName);
    }

    [Fact]
    public void HelpListSnapsToTheNextPageAfterADrag()
    {
        Game.Start();
        ScrollableList list = null;
        GameObject dots = null;
        Game.Load("Help", () =>
        {
            // The strip of dots starts before its list.
            dots = new GameObject("Dots");
            dots.SetActive(false);
            var dot = new GameObject("Dot");
            dot.AddComponent<tk2dSprite>();
            var panel = dots.AddComponent<ShortcutPanel>();
            panel.shortcutPrefab = dot;
            var go = new GameObject("HelpList");
            go.SetActive(false);
            list = go.AddComponent<ScrollableList>();
            panel.list = list;
            dots.AddComponent<ListShortcutHandler>().list = list;
            // A 30-unit-wide collider covers the three pages at x = 0, 10 and 20.
            list.GetComponent<BoxCollider>().size = new Vector3(30, 6, 1);
            var snapper = new GameObject("Snapper");
            snapper.transform.parent = go.transform;
            list.listSnapper = snapper.AddComponent<ListSnapper>();
            list.listSnapper.timeToSnap = 0.3f;
            snapper.GetComponent<BoxCollider>().isTrigger = true;
            for (int page = 0; page < 3; page++)
            {
                var item = new GameObject("Page" + page);
                item.transform.parent = go.transform;
                // Pages sit 10 units apart, one snap step each.
                item.transform.localPosition = new Vector3(10 * page, 0, 0);
                item.AddComponent<ListItem>();
            }
            dots.SetActive(true);
            go.SetActive(true);
        });
        int shown = -1;
        Host.Step();
        // Subscribed after the first frame, so only the drag's snap is recorded.
        list.OnScrolledToItem += index => shown = index;

        // The drag runs from world x = 3 to x = -6, moving the list 9 units left in ten held steps
        // before release. That leaves Page1 (local x = 10) near x = 1, so the list snaps to page
        // 1, which ends at x = 0.
        Vector3 from = Camera.main.WorldToScreenPoint(new Vector3(3, 0, 0));
        Vector3 to = Camera.main.WorldToScreenPoint(new Vector3(-6, 0, 0));
        Host.SetMouse(from, true);
        Host.Step();
        for (int i = 1; i <= 10; i++)
        {
            Host.SetMouse(Vector3.Lerp(from, to, i / 10f), true);
            Host.Step();
        }
        Host.SetMouse(to, false);
        Host.Step();
        Assert.True(Game.RunUntil(() => shown >= 0, 3f));
        Assert.Equal(1, shown);
        Assert.Equal(0f, list.transform.Find("ChunkMover/Page1").position.x, 3);
        Assert.Equal(3, dots.transform.childCount);
        // There is one dot per page, and the dot for page 1 is fully opaque.
        Assert.Equal(1f, dots.transform.GetChild(1).GetComponent<tk2dSprite>().color.a);
    }
}
