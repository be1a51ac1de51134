/*
 * Counts the fails of one level in a row. The count lives across reloads of the same level and
 * starts again at zero when another level is played or the level is won.
 */
public class LevelFailCounter
{
    private static string countedLevel = string.Empty;
    private static int consecutiveFails = 0;

    public LevelFailCounter(string levelName)
    {
        if (countedLevel != levelName)
        {
            countedLevel = levelName;
            consecutiveFails = 0;
        }
    }

    public void CountFail()
    {
        consecutiveFails++;
    }

    public void Reset()
    {
        consecutiveFails = 0;
    }

    public int GetConsecutiveFails()
    {
        return consecutiveFails;
    }
}
