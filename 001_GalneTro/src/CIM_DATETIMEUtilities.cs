/*
 * Converts between the CIM datetime strings that WMI uses, digits plus a signed three-digit minute
 * offset, and DateTime. Parsing rewrites that offset into the hh:mm zone form the .NET pattern
 * reads, while formatting always writes UTC with a zero offset.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using ElreVan.Utilities;

namespace GalneTro 
{
    public class CIM_DATETIMEUtilities
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime GetDateTimeFromCIM_DATETIME(string cim_dateTime)
        {
            Tracer.LogEntrace(cim_dateTime);
            string offset = cim_dateTime.Substring(cim_dateTime.Length - 3);
            int minOffset = int.Parse(offset);
            // For "-300" this gives -5 hours and 0 minutes, so the suffix becomes "-05:00".
            int hourOffset = minOffset / 60;
            int extraMinOffset = minOffset % 60;

            string actualDatetime = cim_dateTime.Substring(0, cim_dateTime.Length - 3);
            actualDatetime = actualDatetime + hourOffset.ToString("00") + ":" + extraMinOffset.ToString("00");

            // The invariant culture keeps the digits in the Gregorian calendar. The parsed instant
            // comes back converted to local time.
            DateTime dt = DateTime.ParseExact(actualDatetime, "yyyyMMddHHmmss.ffffffzzz", CultureInfo.InvariantCulture);
            Tracer.LogExit(dt);
            return dt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCIM_DATETIMEFromDateTime(DateTime dateTime)
        {
            Tracer.LogEntrace(dateTime);
            // Converting to UTC first is what makes the fixed "+000" suffix correct.
            string cim_dateTime = dateTime.ToUniversalTime().ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + "+000";
            Tracer.LogExit(cim_dateTime);
            return cim_dateTime;
        }
    }
}
