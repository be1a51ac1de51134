#region using

using DaltaRa.Devices;

#endregion

namespace DaltaRa.Ads
{
    /// <summary> base class for platform target designation.</summary>
    public class AdTarget
    {
        #region Ctor
        public AdTarget(string supportedPlatforms, AdUnit prop)
        {
            Properties = prop;
			SupportedPlatforms = Devices.AppPlatformsExtensions.ConvertToAppPlatformsEnum(supportedPlatforms);
        }

        #endregion

        #region Properties

        /// <summary>
        /// target platform mask.
        /// Indicator of which platforms are supported by this target.
        /// </summary>
		protected AppPlatforms SupportedPlatforms { get; private set; }

        /// <summary>
        /// is this target active on current platform.
        /// </summary>
        public bool Active
        {
			get { return SupportedPlatforms.IsOnPlatform(); }
        }

        public AdUnit Properties { get; private set; }

        public AdTypes SupportedTypes
        {
            get { return Properties.AdType; }
        }
        #endregion

    }
}
