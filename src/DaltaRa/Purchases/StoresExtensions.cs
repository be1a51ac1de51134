/*
 * Bit-flag helpers for the Stores enum, plus conversions to and from text.
 */
using System;

namespace DaltaRa.Purchases
{
    public static class StoresExtensions
    {
        public static bool HasStore(this Stores current, Stores comparison)
        {
            // True only when every flag in comparison is also set in current, e.g. current A|B
            // with comparison A gives true.
            return ( comparison & current ) == comparison;
        }

        public static Stores AddStores(this Stores current, Stores newStores)
        {
            return newStores | current;
        }

        public static string ConvertToString(this Stores current)
        {
            return current.ToString();
        }

        public static Stores ConvertToStoresEnum(string stores)
        {
            Stores builtStore;
            try
            {
                // Parsing ignores case. Empty or unknown names make Enum.Parse throw
                // ArgumentException, which falls back to None; a null string throws
                // ArgumentNullException, which is not caught here.
                builtStore = (Stores)Enum.Parse(typeof(Stores), stores, true);
            }
            catch (ArgumentException)
            {
                builtStore = Stores.None;
                DebugUtils.LogError("Please use the format \"iTunes|GooglePlay|Amazon\" for parsing the store enum!");
            }
            return builtStore;
        }
    }
}
