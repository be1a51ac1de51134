/*
 * A scene button of a chapter: it makes its chapter the current one before the scene loads.
 */
public class tk2dChapterSceneSelectorButton : tk2dSceneSelectorButton
{
    public int chapterNumber;

    protected override void loadScene()
    {
        PlayerDataManager.CurrentChapter = chapterNumber;
        base.loadScene();
    }
}
