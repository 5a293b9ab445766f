/*
 * Extension helpers: a random float within a range, and a TimeSpan formatter that builds a
 * colon-separated string from a list of component tokens.
 */
using System;

namespace Light_Fighters
{
    static class Extensions
    {
        /// <summary>
        /// Scales NextDouble, which lies in [0, 1), onto [minValue, maxValue); for example with 2
        /// and 5 a draw of 0.5 gives 2 + 0.5 * 3 = 3.5.
        /// </summary>
        internal static float NextFloat(this Random random, float minValue, float maxValue)

        {

            return (float)random.NextDouble() * (maxValue - minValue) + minValue;

        }

        /// <summary>
        /// Each token appends one component, matched case-insensitively: hh, mm and ss are
        /// zero-padded to two digits, m is unpadded minutes, and ml is milliseconds padded to at
        /// least two digits. Unknown tokens add nothing but still get a separator. For 1:05:07 with
        /// hh, mm, ss the result is 01:05:07.
        /// </summary>
        internal static string Format(this TimeSpan span, params string[] args)
        {
            string text = string.Empty;
            foreach (string arg in args)
            {
                if (String.Compare(arg, "hh", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    if (span.Hours.ToString().Length == 0)
                        text += "00";
                    else if (span.Hours.ToString().Length == 1)
                        text += "0" + span.Hours;
                    else text += span.Hours;
                }
                if (String.Compare(arg, "m", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    if (span.Minutes.ToString().Length == 0)
                        text += "0";
                    else 
                        text += span.Minutes;
                }
                if (String.Compare(arg, "mm", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    if (span.Minutes.ToString().Length == 0)
                        text += "00";
                    else if (span.Minutes.ToString().Length == 1)
                        text += "0" + span.Minutes;
                    else text += span.Minutes;
                }
                if (String.Compare(arg, "ss", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    if (span.Seconds.ToString().Length == 0)
                        text += "00";
                    else if (span.Seconds.ToString().Length == 1)
                        text += "0" + span.Seconds;
                    else text += span.Seconds;
                }
                if (String.Compare(arg, "ml", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    if (span.Milliseconds.ToString().Length == 0)
                        text += "00";
                    else if (span.Milliseconds.ToString().Length == 1)
                        text += "0" + span.Milliseconds;
                    else text += span.Milliseconds;
                }
                // The colon is skipped for any token equal to the last one, so a repeat of the
                // final token earlier in the list also gets no separator.
                if (args[args.Length - 1] != arg)
                    text += ":";
            }
            return text;
        }
    }
}
