/*
 * Small string helpers: character positions, colors from hex or comma lists, numbers with
 * fallbacks, and path separators for the current OS. The parsing methods return a default instead
 * of throwing on bad input.
 */
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Extensions;

public static class StringExtensions {
  # region Static Methods

  /// <summary>
  /// Returns ascending zero-based positions of every occurrence, or an empty array when there are
  /// none; "a,b,c" with ',' gives [1, 3].
  /// </summary>
  public static int[] IndecesOf(this string source, char character) {
    var indeces = new List<int>();

    for (var i = 0; i < source.Length; i++)
    {
      if (source[i] == character)
      {
        indeces.Add(i);
      }
    }

    return indeces.ToArray();
  }

  public static Color ParseColor(this string source, Color? defaultColor = null) {
    try
    {
      // Hex forms are #RGB, #ARGB, #RRGGBB and #AARRGGBB, with alpha first when present. One-digit
      // channels are divided by 15 and two-digit ones by 255, so "#80FF0000" gives alpha 128/255,
      // about 0.502, and red 1.
      if (source.StartsWith("#"))
      {
        var hex = source.Remove(0, 1);

        if (hex.Length == 3)
          return new Color {
            Alpha = 1f,
            Red = Convert.ToByte(hex.Substring(0, 1), 16) / 15f,
            Green = Convert.ToByte(hex.Substring(1, 1), 16) / 15f,
            Blue = Convert.ToByte(hex.Substring(2, 1), 16) / 15f
          };
        if (hex.Length == 4)
          return new Color {
            Alpha = Convert.ToByte(hex.Substring(0, 1), 16) / 15f,
            Red = Convert.ToByte(hex.Substring(1, 1), 16) / 15f,
            Green = Convert.ToByte(hex.Substring(2, 1), 16) / 15f,
            Blue = Convert.ToByte(hex.Substring(3, 1), 16) / 15f
          };
        if (hex.Length == 6)
          return new Color {
            Alpha = 1f,
            Red = Convert.ToByte(hex.Substring(0, 2), 16) / 255f,
            Green = Convert.ToByte(hex.Substring(2, 2), 16) / 255f,
            Blue = Convert.ToByte(hex.Substring(4, 2), 16) / 255f
          };
        if (hex.Length == 8)
          return new Color {
            Alpha = Convert.ToByte(hex.Substring(0, 2), 16) / 255f,
            Red = Convert.ToByte(hex.Substring(2, 2), 16) / 255f,
            Green = Convert.ToByte(hex.Substring(4, 2), 16) / 255f,
            Blue = Convert.ToByte(hex.Substring(6, 2), 16) / 255f
          };
      }
      else
      {
        // Otherwise three or four comma-separated integers, spaces around them allowed, go to the
        // Color constructor as shorts, e.g. "255, 128, 0".
        var numbers = source.Split(",");

        if (numbers.Length == 3)
        {
          return new Color(Convert.ToInt16(numbers[0].TrimStart().TrimEnd()), Convert.ToInt16(numbers[1].TrimStart().TrimEnd()), Convert.ToInt16(numbers[2].TrimStart().TrimEnd()));
        }
        else if (numbers.Length == 4)
        {
          return new Color(Convert.ToInt16(numbers[0].TrimStart().TrimEnd()), Convert.ToInt16(numbers[1].TrimStart().TrimEnd()), Convert.ToInt16(numbers[2].TrimStart().TrimEnd()), Convert.ToInt16(numbers[3].TrimStart().TrimEnd()));
        }
      }
    }
    catch (Exception)
    {
    }

    // Reached on other hex lengths, other part counts, bad digits or a null source, whose
    // exceptions the empty catch swallows. Gives White when no default is passed.
    return defaultColor ?? Color.White;
  }

  /// <summary>
  /// float.TryParse without a culture uses the current one, unlike the invariant parsing in the
  /// JSON converters.
  /// </summary>
  public static float ParseFloatingPoint(this string source, float defaultValue = 0f) => float.TryParse(source, out float value) ? value : defaultValue;

  public static int ParseInteger(this string source, int defaultValue = 0) => int.TryParse(source, out int value) ? value : defaultValue;

  /// <summary>
  /// Example: "maps/level1.json" becomes "maps\level1.json" on Windows; elsewhere every backslash
  /// becomes a slash.
  /// </summary>
  public static string GetNativeEnvironmentFilePath(this string source) {
    if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
    {
      return source.Replace('/', '\\');
    }
    else
    {
      return source.Replace('\\', '/');
    }
  }

  # endregion
}
