/*
 * Resolves parameters shaped like name[tag] against a Tags property on the source, returning a
 * delegate that reads that tag on each call, either as an integer or as text. Both methods are
 * static extension methods taking (object, string) and returning Func<int> or Func<string>. That
 * is the signature the assembly scan in ControlExtensions collects, so its resolvers call these
 * with a parameter they have already lowercased. A null return means the parameter was not
 * handled, and the caller moves on to its next resolver.
 */
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Reflection;

namespace BELTEZA.Game.Shared.Extensions
{
    public static class ControlExtensionExtensions
    {
        public static Func<int> GetTagsIntegerValue(this object source, string parameter)
        {
            try
            {
                if (source != null)
                {
                    // startIndex must be above zero, so a parameter with no '[' or one that starts
                    // with '[' is not handled.
                    int startIndex = parameter.IndexOf("[");
                    if (startIndex > 0)
                    {
                        string supposedPropertyName = parameter.Substring(0, startIndex);

                        foreach (PropertyInfo p in source.GetType().GetProperties())
                        {
                            // Only the property name is lowercased here, so the part before '['
                            // must already be lowercase to match.
                            if (p.Name.ToLower() == supposedPropertyName)
                            {
                                try
                                {
                                    Tags tags = p.GetValue(source) as Tags;
                                    // A property with this name that holds no Tags instance ends
                                    // the search with null.
                                    if (tags == null)
                                        return null;

                                    // Takes everything between '[' and the last character, which
                                    // is assumed to be ']'. For "stats[hp]", startIndex 5 and
                                    // length 9 give Substring(6, 2), which is "hp".
                                    string tagName = parameter.Substring(startIndex + 1, parameter.Length - (startIndex + 2));

                                    return () =>
                                    {
                                        // The tag is read and parsed on every call, so later tag
                                        // changes show up; a missing or non-numeric value gives 0.
                                        if (int.TryParse(tags[tagName], out int parsedValue))
                                        {
                                            return parsedValue;
                                        }
                                        return default(int);
                                    };
                                }
                                catch (Exception) { return () => default(int); }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            return null;
        }

        public static Func<string> GetTagsTextValue(this object source, string parameter)
        {
            try
            {
                if (source != null)
                {
                    int startIndex = parameter.IndexOf("[");
                    if (startIndex > 0)
                    {
                        string supposedPropertyName = parameter.Substring(0, startIndex);

                        foreach (PropertyInfo p in source.GetType().GetProperties())
                        {
                            if (p.Name.ToLower() == supposedPropertyName)
                            {
                                try
                                {
                                    Tags tags = p.GetValue(source) as Tags;
                                    if (tags == null)
                                        return null;

                                    string tagName = parameter.Substring(startIndex + 1, parameter.Length - (startIndex + 2));

                                    return () =>
                                    {
                                        // The raw tag text is returned without parsing.
                                        return tags[tagName];
                                    };
                                }
                                catch (Exception) { return () => string.Empty; }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            return null;
        }
    }
}
