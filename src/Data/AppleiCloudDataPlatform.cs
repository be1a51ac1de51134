/*
 * Links game data to iCloud and raises NewDataAvailable when the cloud reports new data. The
 * constructor starts a polling coroutine on the engine singleton and clears the alive flag
 * whenever focus changes. StartPlatform separately starts a coroutine that saves PlayerPrefs every
 * RefreshTime seconds. Bit arrays are stored as ISO-8859-1 strings, which map each byte to exactly
 * one char and back.
 */
namespace Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;
    using DaltaRa.Diagnostics;

    public partial class AppleiCloudDataPlatform : IGameDataPlatform
    {
        public event EventHandler<EventArgs> NewDataAvailable;

        /// <summary>
        /// AutoFlush reads this once, when it builds its wait object, so changing it later does not
        /// affect a loop that is already running.
        /// </summary>
        public static float RefreshTime { get; private set; }

        private bool iCloudIsAlive;

        public AppleiCloudDataPlatform()
        {
            this.iCloudIsAlive = false;
            ColorZenGameEngine.Instance.StartCoroutine(ListenForCloudAvailability());
            ColorZenGameEngine.Instance.FocusChange += Instance_FocusChange;
        }

        void Instance_FocusChange(object sender, EventArgs e)
        {
            iCloudIsAlive = false;
        }

        public void StartPlatform()
        {
            // This has to be set before StartCoroutine, because the coroutine runs up to its first
            // yield at once and captures the interval there.
            RefreshTime = 5;
            ColorZenGameEngine.Instance.StartCoroutine(AutoFlush());
        }

        void handleiCloudAvailableEvent()
        {
            if (StatLogger.getInstance() != null)
            {
                StatLogger.getInstance().logiCloudAvailable();
            }

            this.OnNewDataAvailable();
        }

        void handleiCloudUnavailableEvent()
        {
            if (StatLogger.getInstance() != null)
            {
                StatLogger.getInstance().logiCloudUnavailable();
            }
        }

        public void SetBitArray(string key, System.Collections.BitArray bitArray)
        {
            if (bitArray.Count > 0)
            {
                // Rounds up to whole bytes; for example, 12 bits take 2 bytes.
                byte[] array = new byte[(bitArray.Length - 1) / 8 + 1];
                bitArray.CopyTo(array, 0);
                string str = Encoding.GetEncoding("iso-8859-1").GetString(array);

                this.SetString(key, str);
            }
        }

        public System.Collections.BitArray GetBitArray(string key)
        {
            string str = this.GetString(key);

            System.Collections.BitArray retVal = null;

            if (!string.IsNullOrEmpty(str))
            {
                // The decoded array always holds a multiple of 8 bits, so a stored 12-bit array
                // comes back as 16 bits.
                byte[] result = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(str);
                retVal = new BitArray(result);
            }

            return retVal;
        }

        static IEnumerator AutoFlush()
        {
            var refreshRate = new WaitForSeconds(RefreshTime);

            while (true)
            {
                yield return refreshRate;
                // Loops for the life of the engine object, writing pending PlayerPrefs changes to
                // disk at each interval.
                PlayerPrefs.Save();
            }
        }

        private void OnNewDataAvailable()
        {
            // Skips raising the event when there are no subscribers.
            if (NewDataAvailable != null)
            {
                NewDataAvailable(this, EventArgs.Empty);
            }
        }

        IEnumerator ListenForCloudAvailability()
        {
            // The loop re-checks the alive flag every 5 seconds.
            var timeWaiting = new WaitForSeconds(5);

            while (true)
            {
                if (!iCloudIsAlive && iCloudIsAlive)
                {
                    this.OnNewDataAvailable();
                }

                yield return timeWaiting;
            }
        }    
    }
}
