/*
 * Formats a DateTime as a short UTC time string through Tools.TimeFormat, and a TimeSpan as hours
 * and minutes.
 */
using System;

namespace ZenveMex.Misc
{
    class MyStringConverts
    {
        public static string GetShortTimeString(DateTime dt)
        {
            return  Tools.TimeFormat.ShortTimeStringUtc(dt.ToUniversalTime());
        }
        public static string GetShortTimeString(TimeSpan dt)
        {
            return dt.ToString(@"hh\:mm");
        }
    }
}
