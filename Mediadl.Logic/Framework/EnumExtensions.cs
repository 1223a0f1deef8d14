using System;
using System.ComponentModel;
using System.Reflection;

namespace Mediadl.Framework
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the value's [Description] attribute, or its name when it has none.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            var name = value.ToString();
            var field = value.GetType().GetField(name);
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? name;
        }
    }
}
