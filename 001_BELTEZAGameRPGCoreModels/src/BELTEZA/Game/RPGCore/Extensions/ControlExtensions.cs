/*
 * Turns a text parameter of the form name[key] into a delegate that reads one statistic from a
 * StatisticsContainer property, found by reflection on the source object. The property is resolved
 * and the container fetched once, when the delegate is built; each call then reads the container's
 * Current values live. The integer and text variants share the same parsing and differ only in how
 * a value or a missing key is returned.
 */
using BELTEZA.Game.RPGCore.Models.Statistics;
using System;
using System.Reflection;

namespace BELTEZA.Game.RPGCore.Extensions
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Returns null in these cases: the source is null, there is no '[' after at least one
        /// character, no property matches, the property is not a StatisticsContainer, or the outer
        /// code throws (a null parameter ends here too).
        /// </summary>
        public static Func<int> GetStatisticsContainerIntegerValue(this object source, string parameter)
        {
            try
            {
                if (source != null)
                {
                    int index = parameter.IndexOf("[");

                    if (index > 0)
                    {
                        string propertyName = parameter.Substring(0, index);
                        PropertyInfo[] properties = source.GetType().GetProperties();

                        foreach (PropertyInfo prop in properties)
                        {
                            // The name before '[' is compared with the lowercased property name,
                            // so only a lowercase parameter can match, and the first matching
                            // property wins.
                            if (prop.Name.ToLower() == propertyName)
                            {
                                try
                                {
                                    var statisticsContainer = prop.GetValue(source) as StatisticsContainer;

                                    if (statisticsContainer == null)
                                        return null;

                                    // Drops the last character, taken as the closing ']': for
                                    // "stats[hp]" (length 9, '[' at 5) the key is Substring(6, 2)
                                    // = "hp".
                                    string statisticKey = parameter.Substring(index + 1, parameter.Length - (index + 2));

                                    return delegate ()
                                    {
                                        if (statisticsContainer?.Current.ContainsKey(statisticKey) ?? false)
                                        {
                                            return statisticsContainer.Current[statisticKey];
                                        }
                                        else return 0;
                                    };
                                }
                                catch (Exception)
                                {
                                    // A failure while reading the property or cutting the key
                                    // gives a delegate that always returns 0 instead of null; for
                                    // example, with "a[" the length works out to -1.
                                    return delegate () { return 0; };
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }
        /// <summary>
        /// Uses the same lookup as the integer variant, but values come back formatted as text and
        /// a missing key as an empty string.
        /// </summary>
        public static Func<string> GetStatisticsContainerTextValue(this object source, string parameter)
        {
            try
            {
                if (source != null)
                {
                    int index = parameter.IndexOf("[");

                    if (index > 0)
                    {
                        string propertyName = parameter.Substring(0, index);
                        PropertyInfo[] properties = source.GetType().GetProperties();

                        foreach (PropertyInfo prop in properties)
                        {
                            if (prop.Name.ToLower() == propertyName)
                            {
                                try
                                {
                                    var statisticsContainer = prop.GetValue(source) as StatisticsContainer;

                                    if (statisticsContainer == null)
                                        return null;

                                    string statisticKey = parameter.Substring(index + 1, parameter.Length - (index + 2));

                                    return delegate ()
                                    {
                                        if (statisticsContainer?.Current.ContainsKey(statisticKey) ?? false)
                                        {
                                            return $"{statisticsContainer.Current[statisticKey]}";
                                        }
                                        else return string.Empty;
                                    };
                                }
                                catch (Exception)
                                {
                                    return delegate () { return string.Empty; };
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
