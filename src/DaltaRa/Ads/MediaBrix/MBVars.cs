/*
 * Collects optional display strings for the MediaBrix plugin and flattens them into a string
 * dictionary. Each setter turns null into an empty string, so the backing fields are never null.
 * ConvertToDictionary copies only non-empty fields, keyed by the backing field name rather than
 * the property name. A caller fills the properties it needs and passes the object, or null, to
 * ConvertToDictionary; an unset field is simply absent from the result.
 */
#region using

using System.Collections.Generic;

#endregion

namespace DaltaRa.Ads.MediaBrix
{
    /// <summary>
    /// various text strings that can be sent to the MediaBrix mind.
    /// </summary>
    public class MBVars
    {
        /// <summary>
        /// Every backing field starts empty, so a property that is never set is left out of the
        /// converted dictionary.
        /// </summary>
        private string useMBbuttonValue = string.Empty;
        private string enticeTextValue = string.Empty;
        private string titleValue = string.Empty;
        private string confirmTextValue = string.Empty;
        private string rewardTextValue = string.Empty;
        private string rewardIconValue = string.Empty;
        private string iconURLValue = string.Empty;
        private string showConfirmationValue = string.Empty;
        private string achievementTextValue = string.Empty;
        private string loadingTextValue = string.Empty;
        private string optinbuttonTextValue = string.Empty;
        private string rescueTitleValue = string.Empty;
        private string rescueTextValue = string.Empty;


        #region Conversion
        /// <summary>
        /// converts a set of MBVars into a Dictionary object which can be utilized
        /// for sending the vars to the MediaBrix plugin.
        /// </summary>
        /// <param name="vars">mediabrix vars object</param>
        /// <returns>Dictionary mapping strings to values.</returns>
        public static Dictionary<string, string> ConvertToDictionary(MBVars vars)
        {
            // This stays null when vars is null, so callers get null rather than an empty
            // dictionary.
            Dictionary<string, string> retValue = null;
            if (vars != null)
            {
                // Example: with only title set to "Hi", the result holds one entry, "titleValue"
                // mapped to "Hi".
                retValue = new Dictionary<string, string>();
                // Every field gets the same test, so an empty string and a field that was never
                // set are both omitted.
                if (!string.IsNullOrEmpty(vars.useMBbuttonValue))
                {
                    // Keys use the backing field names with their Value suffix, not the property
                    // names such as useMBbutton.
                    retValue["useMBbuttonValue"] = vars.useMBbuttonValue;
                }

                if (!string.IsNullOrEmpty(vars.enticeTextValue))
                {
                    retValue["enticeTextValue"] = vars.enticeTextValue;
                }

                if (!string.IsNullOrEmpty(vars.titleValue))
                {
                    retValue["titleValue"] = vars.titleValue;
                }

                if (!string.IsNullOrEmpty(vars.confirmTextValue))
                {
                    retValue["confirmTextValue"] = vars.confirmTextValue;
                }

                if (!string.IsNullOrEmpty(vars.rewardTextValue))
                {
                    retValue["rewardTextValue"] = vars.rewardTextValue;
                }

                if (!string.IsNullOrEmpty(vars.rewardIconValue))
                {
                    retValue["rewardIconValue"] = vars.rewardIconValue;
                }

                if (!string.IsNullOrEmpty(vars.iconURLValue))
                {
                    retValue["iconURLValue"] = vars.iconURLValue;
                }

                if (!string.IsNullOrEmpty(vars.showConfirmationValue))
                {
                    // showConfirmation is copied as text like every other field; no boolean
                    // conversion happens here.
                    retValue["showConfirmationValue"] = vars.showConfirmationValue;
                }


                if (!string.IsNullOrEmpty(vars.achievementTextValue))
                {
                    retValue["achievementTextValue"] = vars.achievementTextValue;
                }

                if (!string.IsNullOrEmpty(vars.loadingTextValue))
                {
                    retValue["loadingTextValue"] = vars.loadingTextValue;
                }

                if (!string.IsNullOrEmpty(vars.optinbuttonTextValue))
                {
                    retValue["optinbuttonTextValue"] = vars.optinbuttonTextValue;
                }

                if (!string.IsNullOrEmpty(vars.rescueTitleValue))
                {
                    retValue["rescueTitleValue"] = vars.rescueTitleValue;
                }

                if (!string.IsNullOrEmpty(vars.rescueTextValue))
                {
                    retValue["rescueTextValue"] = vars.rescueTextValue;
                }

            }

            return retValue;
        }
        #endregion

        #region Member Expansion Methods

        /// <summary>
        /// Returns the value unchanged unless it is null or empty, in which case it returns
        /// string.Empty, so null never reaches a backing field.
        /// </summary>
        private static string EnsureValNotNull(string value)
        {
            return !string.IsNullOrEmpty(value) ? value : string.Empty;
        }
        #endregion

        #region Properties

        public string useMBbutton
        {
            get { return useMBbuttonValue; }
            // Setting null or empty clears the field, which drops this key from
            // ConvertToDictionary's output.
            set { useMBbuttonValue = EnsureValNotNull(value);}
        }

        public string enticeText
        {
            get { return enticeTextValue; }
            set { enticeTextValue = EnsureValNotNull(value); }
        }

        public string title
        {
            get { return titleValue; }
            set { titleValue = EnsureValNotNull(value); }
        }

        public string confirmText
        {
            get { return confirmTextValue; }
            set { confirmTextValue = EnsureValNotNull(value); }
        }

        public string rewardText
        {
            get { return rewardTextValue; }
            set { rewardTextValue = EnsureValNotNull(value); }
        }

        public string rewardIcon
        {
            get { return rewardIconValue; }
            set { rewardIconValue = EnsureValNotNull(value); }
        }

        /// <summary>
        /// The value is stored as given; no URL format is checked.
        /// </summary>
        public string iconURL
        {
            get { return iconURLValue; }
            set { iconURLValue = EnsureValNotNull(value); }
        }

        public string showConfirmation
        {
            get { return showConfirmationValue; }
            set { showConfirmationValue = EnsureValNotNull(value); }
        }

        public string achievementText
        {
            get { return achievementTextValue; }
            set { achievementTextValue = EnsureValNotNull(value); }
        }
        public string loadingText
        {
            get { return loadingTextValue; }
            set { loadingTextValue = EnsureValNotNull(value); }
        }
        public string optinbuttonText
        {
            get { return optinbuttonTextValue; }
            set { optinbuttonTextValue = EnsureValNotNull(value); }
        }
        public string rescueTitle
        {
            get { return rescueTitleValue; }
            set { rescueTitleValue = EnsureValNotNull(value); }
        }
        public string rescueText
        {
            get { return rescueTextValue; }
            set { rescueTextValue = EnsureValNotNull(value); }
        }
        #endregion
    }
}
