/*
 * Stores game values in Whispersync game data, falling back to the local prefs base class when a
 * key has no cloud value yet. Reads query the cloud map directly. A write goes to the cloud at
 * once when the service is ready; otherwise a one-shot handler on ServiceReadyEvent repeats the
 * write when that event fires. Both service readiness and incoming cloud data raise
 * OnNewDataAvailable so listeners can reload. Bit arrays are stored as strings holding one char
 * per byte.
 */
namespace Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;
    using DaltaRa.Diagnostics;

    public class AmazonCloudDataPlatform : LocalPrefsDataPlatform, IDataTrackingPlatform
    {
        public AmazonCloudDataPlatform()
            : base()
        {
            // Both a service-ready signal and a cloud data update are reported to listeners as new
            // data being available.
            AGSClient.ServiceReadyEvent += () => { OnNewDataAvailable(); };
            AGSWhispersyncClient.OnNewCloudDataEvent += () => { OnNewDataAvailable(); };            
        }

        public override int GetInt(string key)
        {
            int retVal = 0;
            using (AGSGameDataMap dataMap = AGSWhispersyncClient.GetGameData())
            {
                using(AGSSyncableNumber syncableNumber = dataMap.GetLatestNumber(key))
                {
                    // IsSet is false when the cloud holds no value for this key, so the value from
                    // local prefs is used instead.
                    if (syncableNumber.IsSet())
                    {
                        retVal = syncableNumber.AsInt();
                    }
                    else
                    {
                        retVal = base.GetInt(key);
                    }
                }
            }

            return retVal;
        }

        public override void SetInt(string key, int newValue)
        {
            // When the service is not ready, the value is neither written to the cloud now nor
            // kept in local prefs; it waits for the ready event.
            if (AGSClient.IsServiceReady())
            {
                using (AGSGameDataMap dataMap = AGSWhispersyncClient.GetGameData())
                {
                    using (AGSSyncableNumber syncableNumber = dataMap.GetLatestNumber(key))
                    {
                        syncableNumber.Set(newValue);
                    }
                }
            }
            else
            {
                // Declared as null first so the lambda can refer to itself and unsubscribe after
                // its single run. Each deferred write adds its own handler, so several writes made
                // before readiness are replayed in the order they were made.
                Action setHandler = null;
                setHandler = () =>
                {
                    SetInt(key, newValue);
                    AGSClient.ServiceReadyEvent -= setHandler;
                };
                AGSClient.ServiceReadyEvent += setHandler;
            }
        }

        public override string GetString(string key)
        {
            // When the cloud string is unset, the result is whatever base.GetString returns.
            string retVal = string.Empty;
            using (AGSGameDataMap dataMap = AGSWhispersyncClient.GetGameData())
            {
                using (AGSSyncableString syncableString = dataMap.GetLatestString(key))
                {
                    if (syncableString.IsSet())
                    {
                        retVal = syncableString.GetValue();
                    }
                    else
                    {
                        retVal = base.GetString(key);
                    }
                }
            }            

            return retVal;
        }

        public override void SetString(string key, string newValue)
        {
            if (AGSClient.IsServiceReady())
            {
                using (AGSGameDataMap dataMap = AGSWhispersyncClient.GetGameData())
                {
                    using (AGSSyncableString syncableString = dataMap.GetLatestString(key))
                    {
                        syncableString.Set(newValue);
                    }
                }
            }
            else
            {
                Action setHandler = null;
                setHandler = () =>
                {
                    SetString(key, newValue);
                    AGSClient.ServiceReadyEvent -= setHandler;
                };
                AGSClient.ServiceReadyEvent += setHandler;
            }
        }

        public override void DeleteAll()
        {
        }

        /// <summary>
        /// Works like GetInt(string), but reads through the merge rule chosen by syncOption.
        /// </summary>
        public int GetInt(string key, SyncOptions syncOption)
        {
            int retVal = 0;
            using (AGSGameDataMap dataMap = AGSWhispersyncClient.GetGameData())
            {
                using (AGSSyncableNumber syncableNumber = GetNumber(dataMap, key, syncOption))
                {
                    if (syncableNumber.IsSet())
                    {
                        retVal = syncableNumber.AsInt();
                    }
                    else
                    {
                        retVal = base.GetInt(key);
                    }
                }
            }

            return retVal;
        }

        private AGSSyncableNumber GetNumber(AGSGameDataMap dataMap, string key, SyncOptions syncOption)
        {   
            AGSSyncableNumber retVal;
            // Highest and Lowest pick the matching merged number; any other option, including
            // Latest, uses the latest value.
            switch (syncOption)
            {
                case SyncOptions.Highest:
                    retVal = dataMap.GetHighestNumber(key);
                    break;
                case SyncOptions.Lowest:
                    retVal = dataMap.GetLowestNumber(key);
                    break;                
                case SyncOptions.Latest:
                default:
                    retVal = dataMap.GetLatestNumber(key);
                    break;                
            }

            return retVal;
        }

        public void SetInt(string key, int newValue, SyncOptions syncOption)
        {
            if (AGSClient.IsServiceReady())
            {
                using (AGSGameDataMap dataMap = AGSWhispersyncClient.GetGameData())
                {
                    using (AGSSyncableNumber syncableNumber = GetNumber(dataMap, key, syncOption))
                    {
                        syncableNumber.Set(newValue);
                    }
                }
            }
            else
            {
                Action setHandler = null;
                setHandler = () =>
                {
                    SetInt(key, newValue, syncOption);
                    AGSClient.ServiceReadyEvent -= setHandler;
                };
                AGSClient.ServiceReadyEvent += setHandler;
            }
        }

        public void SetBitArray(string key, System.Collections.BitArray bitArray)
        {
            // An empty bit array writes nothing, so any earlier stored value stays unchanged.
            if (bitArray.Count > 0)
            {
                // Rounds up to whole bytes: 9 bits need (9 - 1) / 8 + 1 = 2 bytes, and 8 bits need
                // 1.
                byte[] array = new byte[(bitArray.Length - 1) / 8 + 1];
                bitArray.CopyTo(array, 0);
                char[] chars = new char[array.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    // Each byte becomes a char from 0 to 255, so GetBitArray can cast it straight
                    // back to a byte.
                    chars[i] = (char)array[i];
                }
                string str = new string(chars);

                SetString(key, str);
            }
        }

        public System.Collections.BitArray GetBitArray(string key)
        {

            string str = GetString(key);

            // Stays null when the key has no stored string.
            System.Collections.BitArray retVal = null;

            if (!string.IsNullOrEmpty(str))
            {
                byte[] result = new byte[str.Length];
                for (int i = 0; i < str.Length; i++)
                {
                    result[i] = (byte)str[i];
                }
                // The length comes back as a multiple of 8: 9 stored bits read back as 16, with
                // the extra bits false.
                retVal = new System.Collections.BitArray(result);
            }            

            return retVal;
        }    
    }
}
