/*
 * Reads an enum value's Description attribute or its name, and its number as an int. A combined
 * flags value has no single field, so its name text is returned. Convert.ToInt32 throws
 * OverflowException for numbers beyond the int range.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace MidaZa.Domain.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The member's Description attribute, else its name.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }

        public static int ToIntValue(this Enum value) => Convert.ToInt32(value);
    }
}
