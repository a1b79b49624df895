/*
 * Converts raw directory attribute values into SIDs, display strings, integers, and Integer8
 * numbers read as file times or as 100-nanosecond intervals. The readers share ToInt64, which
 * accepts plain numbers or a COM large-integer object. They also share ToDateTime, which maps
 * values holding no date to null.
 */
using System;
using System.Collections;
using System.DirectoryServices;
using System.Linq;
using System.Reflection;
using System.Security.Principal;

namespace ElreVan.DirectoryServices
{
    /// <summary>Turns directory attribute values (SIDs, Integer8 times and intervals, lists) into .NET values.</summary>
    public static class DirectoryEntryUtility
    {
        public static object GetSID(DirectoryEntry entry, string attributeName)
        {
            object value = entry.Properties[attributeName].Value;
            byte[] bytes = value as byte[];
            // A byte-array value becomes a SecurityIdentifier; any other value, null included, is
            // returned as it is.
            return bytes != null ? new SecurityIdentifier(bytes, 0) : value;
        }

        /// <summary>A SID as "S-1-5-…"; several values are joined with ';'.</summary>
        public static string GetActiveDirectoryValueAsString(string attributeName, ResultPropertyValueCollection values)
        {
            // Copied to an array so the object overload joins each value; a null collection gives
            // an empty string.
            return GetActiveDirectoryValueAsString(attributeName, values == null ? null : values.Cast<object>().ToArray());
        }

        public static string GetActiveDirectoryValueAsString(string attributeName, object value)
        {
            if (value == null)
                return string.Empty;
            byte[] bytes = value as byte[];
            if (bytes != null)
                return bytes.Length >= 8 && bytes[0] == 1 ? new SecurityIdentifier(bytes, 0).Value : BitConverter.ToString(bytes);
            IEnumerable list = value as IEnumerable;
            // Strings are enumerable as chars, so they are excluded to keep them whole; lists join
            // their converted items with ';', so a and b give "a;b".
            if (list != null && !(value is string))
                return string.Join(";", list.Cast<object>().Select(v => GetActiveDirectoryValueAsString(attributeName, v)));
            return value.ToString();
        }

        public static DateTime? GetDateTimeFromInterger8(DirectoryEntry entry, string attributeName, bool toUniversalTime)
        {
            return ToDateTime(ToInt64(entry.Properties[attributeName].Value), toUniversalTime);
        }

        public static DateTime? GetDateTimeFromInterger8(SearchResult result, string attributeName, bool toUniversalTime)
        {
            var values = result.Properties[attributeName];
            return ToDateTime(values.Count == 0 ? null : ToInt64(values[0]), toUniversalTime);
        }

        /// <summary>An interval kept as negative 100-ns ticks, such as lockoutDuration.</summary>
        public static TimeSpan? GetTimeSpanFromInteger8(DirectoryEntry entry, string attributeName)
        {
            long? ticks = ToInt64(entry.Properties[attributeName].Value);
            // long.MinValue is excluded because Math.Abs throws on it; otherwise -18000000000
            // ticks becomes 1800 seconds, thirty minutes.
            if (ticks == null || ticks == long.MinValue)
                return null;
            return TimeSpan.FromTicks(Math.Abs(ticks.Value));
        }

        public static int? GetInteger(DirectoryEntry entry, string attributeName)
        {
            object value = entry.Properties[attributeName].Value;
            return value == null ? (int?)null : Convert.ToInt32(value);
        }

        private static DateTime? ToDateTime(long? fileTime, bool toUniversalTime)
        {
            // Zero, negatives and long.MaxValue give null instead of a date; FromFileTime would
            // throw on long.MaxValue, which lies beyond DateTime.MaxValue.
            if (fileTime == null || fileTime <= 0 || fileTime == long.MaxValue)
                return null;
            return toUniversalTime ? DateTime.FromFileTimeUtc(fileTime.Value) : DateTime.FromFileTime(fileTime.Value);
        }

        /// <summary>Integer8 values come as numbers, or on Windows as an IADsLargeInteger with HighPart and LowPart.</summary>
        private static long? ToInt64(object value)
        {
            if (value == null)
                return null;
            if (value is long || value is int || value is string)
                return Convert.ToInt64(value);
            Type type = value.GetType();
            int high = (int)type.InvokeMember("HighPart", BindingFlags.GetProperty, null, value, null);
            int low = (int)type.InvokeMember("LowPart", BindingFlags.GetProperty, null, value, null);
            // low is cast to uint so its sign is not extended: high 1 and low -1 give 4294967296 +
            // 4294967295 = 8589934591, where adding -1 would give 4294967295.
            return ((long)high << 32) + (uint)low;
        }
    }
}
