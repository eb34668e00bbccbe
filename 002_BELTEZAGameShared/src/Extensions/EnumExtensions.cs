/*
 * Maps enum values to and from their Description attribute text, using the value's name when the
 * field has no Description.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace BELTEZA.Game.Shared.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum value)
        {
            DescriptionAttribute attribute = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false).SingleOrDefault() as DescriptionAttribute;
            return attribute == null ? value.ToString() : attribute.Description;
        }

        public static T GetEnumFromDescription<T>(this string value)
        {
            System.Collections.Generic.List<T> valueStore = new();
            System.Collections.Generic.List<string> nameStore = new();
            foreach (var val in Enum.GetValues(typeof(T)))
            {
                valueStore.Add((T)val);
                nameStore.Add(((Enum)val).GetDescription());
            }
            // Matching is exact and case-sensitive, and the first value whose description equals
            // the text wins; with no match, default(T), the zero value, is returned.
            int index = nameStore.IndexOf(value);
            if (index >= 0)
            {
                return valueStore[index];
            }
            return default;
        }
    }
}
