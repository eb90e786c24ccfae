/*
 * Uses reflection to walk the properties of T and replaces null string values on the given object
 * with string.Empty.
 */
namespace Sellelio.DotNetSDK.Util
{
    using System;
    using System.Reflection;

    internal class SearchConditionConvert<T>
    {
        internal static void InitProperties(T condition)
        {
            var properties = typeof(T).GetProperties();
            foreach (var p in properties)
            {
                // Only properties whose type is exactly string are touched, and all others are
                // skipped.
                if (p.PropertyType.Equals(typeof(string)))
                {
                    var val = p.GetValue(condition, null);
                    // Non-null strings, including ones that are already empty, are left unchanged.
                    if (val == null)
                    {
                        p.SetValue(condition, string.Empty, null);
                    }
                }
            }
        }
    }
}
