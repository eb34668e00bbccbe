/*
 * Checks an arbitrary value against a condition given as an operand and a string. Evaluate tries
 * four typed evaluators in turn: floating point, integer, string, then bool. Each returns null
 * when the source isn't its type or the operand doesn't apply, and the first non-null answer wins.
 * When all four decline, including for a null source, defaultReturn is returned.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Globalization;

namespace BELTEZA.Game.Shared.Extensions;

public static class ObjectEvaluationExtensions {
  # region Static Methods

  /// <summary>
  /// Example: source 5 (an int), GreaterThan, "4.5". The floating-point evaluator declines because
  /// the source is an int. The integer evaluator fails int.TryParse, parses 4.5 as a float and
  /// returns true.
  /// </summary>
  public static bool Evaluate(this object source, Operand operand, string value, bool defaultReturn = true) => source.EvaluateFloatingPoint(operand, value)
    ?? source.EvaluateInteger(operand, value)
    ?? source.EvaluateString(operand, value)
    ?? source.EvaluateBool(operand, value)
    ?? defaultReturn;

  private static bool? EvaluateFloatingPoint(this object source, Operand operand, string value) {
    if (source is null)
      return null;

    var sourceType = source.GetType();

    // A boxed nullable reports its underlying type, so the float? and double? checks match the
    // same values as float and double. Doubles are narrowed to float before comparing.
    if (sourceType is var _ && sourceType == typeof(float)
      || sourceType == typeof(float?)
      || sourceType == typeof(double)
      || sourceType == typeof(double?)
    ) {
      var sourceValue = Convert.ToSingle(source);

      // Invariant culture makes "2.5" parse the same on every machine, and the comparison against
      // the parsed float is exact.
      if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var doubleValue))
      {
        return operand switch {
          Operand.DoesNotEqual => sourceValue != doubleValue,
          Operand.Equals => sourceValue == doubleValue,
          Operand.GreaterThan => sourceValue > doubleValue,
          Operand.GreaterThanEqual => sourceValue >= doubleValue,
          Operand.LessThan => sourceValue < doubleValue,
          Operand.LessThanEqual => sourceValue <= doubleValue,
          _ => null
        };
      }
      else if (int.TryParse(value, out var intValue))
      {
        return operand switch {
          Operand.DoesNotEqual => !MathAgent.AreAboutEqual(sourceValue, intValue, 0.0001f),
          Operand.Equals => MathAgent.AreAboutEqual(sourceValue, intValue, 0.0001f),
          Operand.GreaterThan => sourceValue > intValue,
          Operand.GreaterThanEqual => sourceValue >= intValue,
          Operand.LessThan => sourceValue < intValue,
          Operand.LessThanEqual => sourceValue <= intValue,
          _ => null
        };
      }

      // If the user wants to evaluate that the object does not equal the value, return true.

      if (operand == Operand.DoesNotEqual)
      {
        // Example: source 1.5f with value "abc". DoesNotEqual returns true here, while Equals
        // falls through every evaluator and ends at defaultReturn.
        return true;
      }
    }

    return null;
  }

  private static bool? EvaluateInteger(this object source, Operand operand, string value) {
    if (source is null)
      return null;

    // Only int, long, byte and short and their nullables are handled here. Other integral types
    // and decimal decline and leave the decision to the later evaluators.
    var sourceType = source.GetType();

    // If the source is a numeric type.
    
    if (sourceType is var _ && sourceType == typeof(int)
      || sourceType == typeof(int?)
      || sourceType == typeof(long)
      || sourceType == typeof(long?)
      || sourceType == typeof(byte)
      || sourceType == typeof(byte?)
      || sourceType == typeof(short)
      || sourceType == typeof(short?)
    ) {
      // Integer sources are widened to long before comparing.
      var sourceValue = Convert.ToInt64(source);

      // Whole numbers compare exactly. Values outside int range, or with a fraction, move on to
      // the float branch, so 3 GreaterThan "2.5" is true.
      if (int.TryParse(value, out var intValue))
      {
        return operand switch {
          Operand.DoesNotEqual => sourceValue != intValue,
          Operand.Equals => sourceValue == intValue,
          Operand.GreaterThan => sourceValue > intValue,
          Operand.GreaterThanEqual => sourceValue >= intValue,
          Operand.LessThan => sourceValue < intValue,
          Operand.LessThanEqual => sourceValue <= intValue,
          _ => null
        };
      }

      if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var doubleValue))
      {
        // Equality and inequality go through MathAgent.AreAboutEqual with 0.0001 instead of ==.
        return operand switch {
          Operand.DoesNotEqual => !MathAgent.AreAboutEqual(sourceValue, doubleValue, 0.0001f),
          Operand.Equals => MathAgent.AreAboutEqual(sourceValue, doubleValue, 0.0001f),
          Operand.GreaterThan => sourceValue > doubleValue,
          Operand.GreaterThanEqual => sourceValue >= doubleValue,
          Operand.LessThan => sourceValue < doubleValue,
          Operand.LessThanEqual => sourceValue <= doubleValue,
          _ => null
        };
      }

      // If the user wants to evaluate that the object does not equal the value, return true.

      if (operand == Operand.DoesNotEqual)
      {
        return true;
      }
    }

    return null;
  }

  private static bool? EvaluateString(this object source, Operand operand, string value) {
    if (source is null)
      return null;

    // Contains and DoesNotContain are ordinal, case-sensitive substring tests; ordering operands
    // decline here.
    if (source.GetType() == typeof(string))
    {
      if (source is string sourceString)
      {
        return operand switch {
          Operand.DoesNotEqual => sourceString != value,
          Operand.Equals => sourceString == value,
          Operand.Contains => sourceString.Contains(value),
          Operand.DoesNotContain => !sourceString.Contains(value),
          _ => null
        };
      }

      // If the user wants to evaluate that the object does not equal the value, return true.

      if (operand == Operand.DoesNotEqual)
      {
        return true;
      }
    }

    return null;
  }

  private static bool? EvaluateBool(this object source, Operand operand, string value) {
    if (source is null)
      return null;

    var sourceType = source.GetType();
    
    if (sourceType == typeof(bool) || sourceType == typeof(bool?))
    {
      var sourceValue = (bool) source;

      // bool.TryParse accepts "true" or "false" in any letter case. Text such as "1" or "yes"
      // fails, so the evaluator declines and defaultReturn decides.
      if (bool.TryParse(value, out var boolValue))
      {
        return operand switch {
          Operand.Equals => sourceValue == boolValue,
          Operand.DoesNotEqual => sourceValue != boolValue,
          _ => null
        };
      }
    }

    return null;
  }

  # endregion
}
