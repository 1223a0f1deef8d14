using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediadl.Framework
{
    public static class EnumTranslator
    {
        /// <summary>
        /// Every value of the enum, in declaration order.
        /// </summary>
        public static IEnumerable<T> GetValues<T>() where T : struct, Enum => Enum.GetValues(typeof(T)).Cast<T>();
    }
}
