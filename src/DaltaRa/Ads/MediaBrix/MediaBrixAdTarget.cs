/*
 * Binds a MediaBrix ad identifier and a default MBVars set to an ad target, on top of the platform
 * mask and ad unit kept by AdTarget. defaultVars may be null, and MBVars.ConvertToDictionary turns
 * null into a null dictionary.
 */
#region using
#endregion

namespace DaltaRa.Ads.MediaBrix
{
    /// <summary>
    /// specific ad target for the MediaBrix plugin.
    /// </summary>
    public class MediaBrixAdTarget 
        : AdTarget
    {
        #region Ctors
        public MediaBrixAdTarget(string adId
            , string supportedPlatforms, AdUnit prop, MBVars defaultVars)
            : base(supportedPlatforms, prop)
        {
            AdId = adId;
            DefaultVars = defaultVars;
        }
        #endregion

        #region Properties
        public string AdId { get; private set; }
        public MBVars DefaultVars { get; private set; }
        #endregion
    }
}
