using System;

namespace Belnetor.Excel
{
    /// <summary>
    /// Runs an action on a value inside an expression, mostly after a null-conditional cast:
    /// <c>(parameter as T)?.Apply(...)</c>.
    /// </summary>
    internal static class ObjectExtensions
    {
        public static void Apply<T>(this T value, Action<T> action) => action(value);
    }
}
