/*
 * Formats a DateTime with the given format, falling back to defaultFormat when that format is
 * null, empty or rejected by ToString.
 */
using System;

namespace BELTEZA.Game.Shared.Extensions
{
    public static class DateTimeExtensions
    {
        public static string FormatString(this DateTime dateTime, string format, string defaultFormat)
        {
            try
            {
                if (!string.IsNullOrEmpty(format))
                {
                    return dateTime.ToString(format);
                }
            }
            catch (Exception) { }
            return dateTime.ToString(defaultFormat);
        }
    }
}
