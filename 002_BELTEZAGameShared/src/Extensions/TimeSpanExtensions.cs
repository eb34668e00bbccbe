/*
 * Formats a TimeSpan with the caller's format string, falling back to defaultFormat when that
 * format is null, empty or throws.
 */
using System;

namespace BELTEZA.Game.Shared.Extensions;

public static class TimeSpanExtensions {
  # region Static Methods

  public static string FormatString(this TimeSpan timeSpan, string? format, string defaultFormat) {
    try
    {
      if (!string.IsNullOrEmpty(format))
      {
        return timeSpan.ToString(format);
      }
    }
    catch (Exception)
    {
    }

    return timeSpan.ToString(defaultFormat);
  }

  # endregion
}
