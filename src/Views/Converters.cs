using System.Collections.Generic;
using System.Globalization;

namespace MTD.Views
{
    /// <summary>
    /// Number and time formats of the UI.
    /// </summary>
    public static class Converters
    {
        /// <summary>Below 10,000 the number is written out; above, 12.3K, 4.5M or 6.7B.</summary>
        public static string ShortenNumberText(this long number)
        {
            if (number < 10000 && number > -10000)
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return ShortDamageNumber(number);
        }

        /// <summary>Thousands as K, millions as M, billions as B, with one decimal: 1.2K.</summary>
        public static string ShortDamageNumber(long number)
        {
            double value = number;
            string[] units = { "", "K", "M", "B", "T" };
            int unit = 0;
            while ((value >= 1000 || value <= -1000) && unit < units.Length - 1)
            {
                value /= 1000;
                unit++;
            }
            return (unit == 0 ? value.ToString("0", CultureInfo.InvariantCulture) : value.ToString("0.#", CultureInfo.InvariantCulture)) + units[unit];
        }

        /// <summary>At most two decimals and no trailing zeros: 0.5, 1.25, 3.</summary>
        public static string FloatText(float number)
        {
            return number.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Seconds as days, hours, minutes and seconds, from the largest non-zero unit, with at most
        /// unitCount units: 3725 gives "1h 2m 5s", or "1h 2m" with unitCount 2. Without units it is
        /// a clock: "01:02:05". Zero or less gives "0s".
        /// </summary>
        public static string UnitTimerText(int seconds, bool withUnit, int unitCount = 3)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            int[] values = { seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60 };
            string[] units = { "d", "h", "m", "s" };
            int first = 0;
            while (first < 3 && values[first] == 0)
            {
                first++;
            }
            var parts = new List<string>();
            for (int i = first; i < values.Length && parts.Count < unitCount; i++)
            {
                parts.Add(withUnit ? values[i] + units[i] : values[i].ToString("00"));
            }
            return string.Join(withUnit ? " " : ":", parts);
        }
    }
}
