/*
 * Names a set of ad types parsed from a comma-separated string; a string that can't be parsed
 * leaves ContainedTypes as None.
 */
using UnityEngine;


namespace DaltaRa.Ads
{
    /// <summary>
    /// A grouping of ad types containing group name.
    /// </summary>
    public class AdGroup
    {
        #region Ctor
        public AdGroup(string groupID, string adTypes)
        {
            Name = groupID;
            ContainedTypes = AdTypesExtensions.ConvertToAdTypesEnum(adTypes);
        }

        #endregion
        
        #region Properties

        public AdTypes ContainedTypes { get; private set; }

        public string Name { get; private set; }
        #endregion
	}
}
