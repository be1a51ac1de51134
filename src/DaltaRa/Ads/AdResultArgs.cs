#region using

using System;

#endregion

namespace DaltaRa.Ads
{
    /// <summary>
    /// manual dispatcher for triggereing a simple delgate and allowing access to outcome.
    /// </summary>
    public class AdResultArgs : EventArgs
    {
        public readonly ResultType adResult;
        public readonly AdTypes adType;

        public AdResultArgs(AdTypes adType, ResultType result)
        {
            this.adType = adType;
            this.adResult = result;
        }
    }
}
