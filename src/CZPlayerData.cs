/*
 * The player's saved data, reached statically. SyncPlayerData picks the data platform once and
 * starts it; later calls keep the platform already chosen. Every read and write goes to it.
 */
using System;
using Data;
using UnityEngine;

public static class CZPlayerData
{
    private const string SEEN_PROMO_DIALOG_KEY = "SEEN_PROMO_DIALOG_";

    public static IGameDataPlatform DataInterface { get; private set; }

    /// <summary>
    /// Whispersync where the game settings make it available, iCloud on iOS, else the local
    /// preferences.
    /// </summary>
    public static void SyncPlayerData()
    {
        if (DataInterface != null)
        {
            return;
        }
        if (ColorZenGameEngine.Instance.GameSettings.WhisperSyncAvailable)
        {
            DataInterface = new AmazonCloudDataPlatform();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DataInterface = new AppleiCloudDataPlatform();
        }
        else
        {
            DataInterface = new LocalPrefsDataPlatform();
        }
        DataInterface.StartPlatform();
    }

    /// <summary>
    /// UTC time of the first launch, kept by DynamicGameSettings as two ints.
    /// </summary>
    public static DateTime FirstPlaySession
    {
        get
        {
            long high = PlayerPrefs.GetInt("APP_FIRST_STARTUP_1");
            long low = (uint)PlayerPrefs.GetInt("APP_FIRST_STARTUP_2");
            return DateTime.FromBinary((high << 32) | low);
        }
    }

    public static int GetInt(string key)
    {
        return DataInterface.GetInt(key);
    }

    public static void SetInt(string key, int value)
    {
        DataInterface.SetInt(key, value);
    }

    public static string GetString(string key)
    {
        return DataInterface.GetString(key);
    }

    public static void SetString(string key, string value)
    {
        DataInterface.SetString(key, value);
    }

    public static void DeleteAll()
    {
        DataInterface.DeleteAll();
    }

    public static bool HasSeenPromoDialog(string promotionCode)
    {
        return GetInt(SEEN_PROMO_DIALOG_KEY + promotionCode) == 1;
    }

    public static void SeenPromoDialog(string promotionCode)
    {
        SetInt(SEEN_PROMO_DIALOG_KEY + promotionCode, 1);
    }
}
