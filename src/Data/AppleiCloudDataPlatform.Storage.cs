/*
 * The iCloud platform's values: the preferences that AutoFlush saves and the cloud mirrors.
 */
namespace Data
{
    using UnityEngine;

    public partial class AppleiCloudDataPlatform
    {
        /// <summary>
        /// A key never set reads as 0, so HasSeenPromoDialog answers false for an unseen promotion.
        /// </summary>
        public int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }

        public void SetInt(string key, int newValue)
        {
            PlayerPrefs.SetInt(key, newValue);
        }

        /// <summary>
        /// A key never set reads as an empty string, not null.
        /// </summary>
        public string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public void SetString(string key, string newValue)
        {
            PlayerPrefs.SetString(key, newValue);
        }

        /// <summary>
        /// Clears every preference, including the first-launch keys FirstPlaySession reads straight
        /// from PlayerPrefs.
        /// </summary>
        public void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
