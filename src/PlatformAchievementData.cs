/*
 * Holds one achievement entry read from the data file. Each entry has its ID, the action name that
 * triggers it, its target-value node, and a list of per-platform achievement IDs. The manager
 * filters entries by action name and reads their target attributes. It then asks each entry for
 * the ID that matches its own platform before reporting progress.
 */
using System.Collections.Generic;
using DaltaRa.XML;
using Data;

public class PlatformAchievementData
{
    /// <summary>
    /// Pairs are kept in the order the PLATFORM_DATA elements appear, and that order decides which
    /// pair wins a lookup.
    /// </summary>
    private List<KeyValuePair<Data.AppPlatforms, string>> platformAchievementIds;

    public PlatformAchievementData(XMLNode achievementData)
    {
        platformAchievementIds = new List<KeyValuePair<Data.AppPlatforms, string>>();
        this.ID = achievementData.GetValue("@ID");
        this.AssociatedAction = achievementData.GetValue("@ASSOCIATED_ACTION");
        // Only the first TargetValues child is kept; the manager reads its attributes (levelName,
        // levelPackID, levelsCompleted) depending on the action.
        this.TargetValues = achievementData.GetNode("TargetValues>0");

        XMLNodeList nodeList = achievementData["PLATFORM_DATA"] as XMLNodeList;
        for (int i = 0; i < nodeList.Count; i++)
        {
            XMLNode node = nodeList[i] as XMLNode;
            var platform = node.GetValue("@PLATFORM");
            var id = node.GetValue("@ID");
            platformAchievementIds.Add(new KeyValuePair<Data.AppPlatforms, string>(platform.ConvertToAppPlatformsEnum(), id));
        }

    }

    public string GetPlatformAchievementID(Data.AppPlatforms platform)
    {
        // FindIndex returns the first pair whose platform matches, so later duplicates for the
        // same platform are ignored; no match yields an empty string.
        var index = platformAchievementIds.FindIndex(element => element.Key.HasAppPlatform(platform));
        return index >= 0 ? platformAchievementIds[index].Value : string.Empty;
    }

    public string ID { get; private set; }

    public string AssociatedAction { get; private set; }

    public XMLNode TargetValues { get; private set; }
}
