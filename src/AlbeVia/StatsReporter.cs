/*
 * Sends custom analytics events through Unity Analytics and turns raw numbers into coarse text
 * buckets for event parameters. Each bucket table maps an inclusive upper bound to its label.
 * QuantizeNumberForParam rounds the value, sorts the bounds and returns the label of the first
 * bound not below it. QuantizeTimeForParam can first convert seconds to whole minutes, then
 * buckets the result with TimeRanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AlbeVia {
  public class StatsReporter {
    private static bool debug = false;

    /// <summary>
    /// Keys are inclusive upper bounds, not lower ones. The Int32.MaxValue entry in each table
    /// catches rounded values above the previous bound.
    /// </summary>
    public static Dictionary<int, string> TimeRanges = new Dictionary<int, string> {
      {0, "< 1"},
      {5, "1 to 5"},
      {10, "6 to 10"},
      {20, "11 to 20"},
      {30, "21 to 30"},
      {45, "31 to 45"},
      {60, "46 to 60"},
      {90, "61 to 90"},
      {120, "91 to 120"},
      {Int32.MaxValue, "over 120"}
    };

    public static Dictionary<int, string> OneHundredOrUnderRangeList = new Dictionary<int, string> {
      {0, "none"},
      {1, "one"},
      {2, "two"},
      {3, "three"},
      {4, "four"},
      {5, "five"},
      {10, "five to ten"},
      {20, "ten to twenty"},
      {30, "twenty to thirty"},
      {40, "thirty to fourty"},
      {50, "fourty to fifty"},
      {75, "fifty to seventy-five"},
      {100, "seventy-five to 100"},
      {Int32.MaxValue, "over 100"}
    };

    public static Dictionary<int, string> TenKOrUnderRangeList = new Dictionary<int, string> {
      {5, "0 to 5"},
      {10, "6 to 10"},
      {25, "11 to 25"},
      {50, "26 to 50"},
      {100, "51 to 100"},
      {250, "101 to 250"},
      {500, "251 to 500"},
      {1000, "501 to 1000"},
      {1500, "1001 to 1500"},
      {2000, "1,501 to 2,000"},
      {3000, "2,001 to 3,000"},
      {4000, "3,001 to 4,000"},
      {5000, "4,001 to 5,000"},
      {6000, "5,001 to 6,000"},
      {7000, "6,001 to 7,000"},
      {8000, "7,001 to 8,000"},
      {9000, "8,001 to 9,000"},
      {10000, "9,001 to 10,000"},
      {Int32.MaxValue, "over 10,000"}
    };

    public static Dictionary<int, string> QuarterMillionOrUnder = new Dictionary<int, string> {
      {100, "0 to 100"},
      {1000, "101 to 1000"},
      {2500, "1001 to 2500"},
      {5000, "2,501 to 5000"},
      {7500, "5,001 to 7,500"},
      {10000, "7,501 to 10,000"},
      {15000, "10,001 to 15,000"},
      {20000, "15,001 to 20,000"},
      {35000, "20,001 to 35,000"},
      {50000, "35,001 to 50,000"},
      {75000, "50,001 to 75,000"},
      {100000, "75,001 to 100,000"},
      {125000, "100,001 to 125,000"},
      {150000, "125,001 to 150,000"},
      {200000, "150,001 to 200,000"},
      {250000, "200,001 to 250,000"},
      {Int32.MaxValue, "over 250,000"}
    };

    public static void CustomEvent(string customEventName, System.Collections.Generic.IDictionary<string, object> eventData) {
      // The event is sent first; the debug branch only builds a log line of key/value pairs and
      // does not change the data.
      UnityEngine.Analytics.Analytics.CustomEvent(customEventName, eventData);
      if (debug) {
        string debugStr = string.Empty;
        foreach (KeyValuePair<string, object> pair in eventData) {
          debugStr += "[" + pair.Key + ": " + pair.Value.ToString() + "], ";
        }
        Debug.Log("Sent Event " + customEventName + " With " + debugStr);
      }
    }


    // Converts values to quantized item (ex: 0 to 100) according to an input list Dictionary<maxVal, displayTextForVal>
    public static string QuantizeNumberForParam(float number, Dictionary<int, string> ranges) {
      // An empty table has no bound to match, so the result is "unknown" rather than a label.
      if (ranges.Count < 1) {
        return "unknown";
      }
      // Rounding happens before comparison, so 5.4 falls under bound 5 and 5.6 under bound 10.
      // With TimeRanges, 7.6 rounds to 8, and the first sorted key at or above 8 is 10, giving "6
      // to 10". The keys are sorted because dictionary order is not guaranteed.
      int numberInt = Mathf.RoundToInt(number);
      List<int> keys = ranges.Keys.ToList<int>();
      keys.Sort();
      for (int i = 0; i < keys.Count; i++) {
        if (numberInt <= keys[i]) {
          return ranges[keys[i]];
        }
      }
      // Reached only when the rounded value is above every key.
      return "out-of-range";
    }

    // Converts values to quantized item (ex: 0 to 100) according to an input list Dictionary<maxVal, displayTextForVal>
    public static string QuantizeTimeForParam(float time, bool convertToMinutes) {
      // Minutes are floored, not rounded: 125 seconds becomes 2 and maps to "1 to 5", and 59
      // seconds becomes 0 and maps to "< 1".
      if (convertToMinutes) {
        time = Mathf.FloorToInt(time/60.0f);
      }
      return QuantizeNumberForParam(time, TimeRanges);
    }
  }
}
