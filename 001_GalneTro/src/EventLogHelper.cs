/*
 * Turns raw security event log records into the facts needed to diagnose a lockout. Each public
 * getter takes the record's message fields as a string array, along with its event ID. It picks
 * the field position that ID uses, then either returns the text or maps it further: source
 * addresses go through ReFormatSourceIP, 4625 status codes through the case-insensitive
 * LogonFailureCode2008Dict, and Kerberos result codes through a fixed text switch. The only shared
 * state is that lazily built static table. No method checks the array length, so callers must pass
 * arrays whose layout matches the event ID. Unknown IDs fall back to empty strings, -1 or
 * NotFound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElreVan.Utilities;

namespace GalneTro
{
    /// <summary>
    /// Every member is static, and the class holds no instance state beyond the cached code table.
    /// </summary>
    public class EventLogHelper
    {
        /// <summary>
        /// Backing field for LogonFailureCode2008Dict. It stays null until the property is first
        /// read, then holds the same table for the life of the process.
        /// </summary>
        static Dictionary<string, LogonFailureReason> logonFailureCode2008Dict;

        /// <summary>
        /// Maps logon failure status strings to LogonFailureReason values. Inside this class, only
        /// GetReasonTypeFromCode reads it, on behalf of 4625 records.
        /// </summary>
        public static Dictionary<string, LogonFailureReason> LogonFailureCode2008Dict
            {
            // NoInlining keeps the JIT from inlining the accessor, so it always runs as its own
            // call frame; every method below carries the same attribute.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The table is built on first access rather than in a static constructor, and
                // later reads return that same instance.
                if (logonFailureCode2008Dict == null)
                {
                    // The comparer ignores case, so a lookup for "0XC000006A" finds the entry
                    // keyed "0xc000006a". Otherwise keys must match exactly, with no padding or
                    // surrounding spaces.
                    logonFailureCode2008Dict = new Dictionary<string, LogonFailureReason>(StringComparer.InvariantCultureIgnoreCase);
                    logonFailureCode2008Dict.Add("0xc0000064", LogonFailureReason.UserNameNotExist);
                    logonFailureCode2008Dict.Add("0xc000006a", LogonFailureReason.UserNameCorrectPasswordWrong);
                    logonFailureCode2008Dict.Add("0xc0000234", LogonFailureReason.UserLockedOut);
                    logonFailureCode2008Dict.Add("0xc0000072", LogonFailureReason.AccountDisabled);
                    logonFailureCode2008Dict.Add("0xc000006f", LogonFailureReason.UserLogonTimeRestriction);
                    logonFailureCode2008Dict.Add("0xc0000070", LogonFailureReason.WorkStationRestriction);
                    logonFailureCode2008Dict.Add("0xc0000193", LogonFailureReason.AccountExpired);
                    logonFailureCode2008Dict.Add("0xc0000071", LogonFailureReason.PasswordExpired);
                    logonFailureCode2008Dict.Add("0xc0000133", LogonFailureReason.DCAndComputerOutOfSync);
                    logonFailureCode2008Dict.Add("0xC0000224", LogonFailureReason.UserChangePasswordAtNextLogon);
                    logonFailureCode2008Dict.Add("0xC000015b", LogonFailureReason.WindowsBug);
                    logonFailureCode2008Dict.Add("0xC000018C", LogonFailureReason.NoLogonRightAtThisMachine);
                }
                return logonFailureCode2008Dict;
            }
        }
        /// <summary>
        /// Returns the account name field for the given event ID, trimmed of surrounding
        /// whitespace. Every handled ID keeps the name at index 0 except 4625, which keeps it at
        /// index 5. An ID not listed leaves the empty string, and an array too short for the chosen
        /// index throws IndexOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetUserName(string[] msgArray, int eventID)
        {
            string result = string.Empty;

            switch (eventID)
            {
                case 4771:
                    {
                        result = msgArray[0].Trim();
                        break;
                    }
                case 4768:
                    {
                        result = msgArray[0].Trim();
                        break;
                    }
                case 4740:
                    {
                        result = msgArray[0].Trim();
                        break;
                    }
                case 4625:
                    {
                        // For 4625 the name sits at position 5, so the array needs at least six
                        // entries.
                        result = msgArray[5].Trim();
                        break;
                    }
                case 675:
                    {
                        result = msgArray[0].Trim();
                        break;
                    }
                case 672:
                    {
                        result = msgArray[0].Trim();
                        break;
                    }
                case 644:
                    {
                        result = msgArray[0].Trim();
                        break;
                    }
                // These older logon failure IDs share one layout, with the name first; the other
                // methods group the same set of IDs.
                case 529:
                case 530:
                case 531:
                case 532:
                case 533:
                case 534:
                case 535:
                case 539:
                    {
                        result = msgArray[0].Trim();
                        break;
                    }

            }

            return result;

        }
        /// <summary>
        /// Picks the field holding the client address or workstation for the event ID and
        /// normalizes it through ReFormatSourceIP. computerName is used only as the substitute when
        /// the source refers to the local machine. IDs not listed return the empty string without
        /// calling ReFormatSourceIP.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetSourceIP(string[] msgArray, string computerName, int eventID)
        {
            // Count() is the LINQ extension, so a null msgArray throws ArgumentNullException here,
            // before any field is read.
            Tracer.LogEntrace(msgArray.Count(), eventID);

           string result = string.Empty;
            switch (eventID)
            {
                case 4771:
                    {
                        // Fields are passed untrimmed, and ReFormatSourceIP compares the raw text,
                        // so surrounding spaces survive into the result.
                        result = ReFormatSourceIP(msgArray[6], computerName);
                        break;
                    }
                case 4768:
                    {
                        result = ReFormatSourceIP(msgArray[9], computerName);
                        // 4768 and 672 both keep the source at index 9, so the array needs at
                        // least ten entries for them.
                        break;
                    }
                case 4740:
                    {
                        result = ReFormatSourceIP(msgArray[1], computerName);
                        break;
                    }
                case 4625:
                    {
                        result = ReFormatSourceIP(msgArray[13], computerName);
                        break;
                    }
                case 675:
                    {
                        result = ReFormatSourceIP(msgArray[5], computerName);
                        break;
                    }
                case 672:
                    {
                        result = ReFormatSourceIP(msgArray[9], computerName);
                        break;
                    }
                case 644:
                    {
                        result = ReFormatSourceIP(msgArray[1], computerName);
                        break;
                    }
                case 529:
                case 530:
                case 531:
                case 532:
                case 533:
                case 534:
                case 535:
                case 539:
                    {
                        // The older logon failure IDs read index 5, the same position as 675.
                        result = ReFormatSourceIP(msgArray[5], computerName);
                        break;
                    }
            }

            Tracer.LogExit(result);
            return result;
        }
        /// <summary>
        /// Reads the numeric logon type for 4625 and for the older logon failure IDs. Every other
        /// ID returns -1 without touching the array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int GetLogonTypeFromSourceEventLogWrapper(string[] msgArray, int eventID)
        {
            Tracer.LogEntrace(msgArray.Count(), eventID);

            // -1 marks "no logon type". It is returned for IDs that carry none, and when both
            // older positions fail to parse.
            int result = -1;

            if (eventID == 4625)
            {
                // Not guarded: a non-numeric, null or missing field at index 10 throws
                // FormatException, NullReferenceException or IndexOutOfRangeException to the
                // caller.
                result = int.Parse(msgArray[10].Trim());
            }
            else
                if (eventID >= 529 && eventID <= 535 || eventID == 539)
                {
                    try
                    {
                        // Index 2 is tried first, and index 1 is the fallback when parsing fails
                        // or the array is too short. The bare catch swallows any exception, so two
                        // failures leave result at -1.
                        result = int.Parse(msgArray[2].Trim());
                    }
                    catch
                    {
                        try
                        {
                            result = int.Parse(msgArray[1].Trim());
                        }
                        catch
                        {
                        }
                    }
                }

            Tracer.LogExit(result);

            return result;

        }
        /// <summary>
        /// Returns the calling process field as it stands, without trimming: index 18 for 4625,
        /// index 3 for the older failure IDs, and the empty string otherwise.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetProcessNameFromClientEventLogWrapper(string[] msgArray, int eventID)
        {
            Tracer.LogEntrace(msgArray.Count(), eventID);

            string result = string.Empty;

            if (eventID == 4625)
            {
                // The array needs at least 19 entries for 4625; nothing here catches a shorter
                // one, so IndexOutOfRangeException reaches the caller.
                result = msgArray[18];
            }
            else
                if (eventID >= 529 && eventID <= 535 || eventID == 539)
                {
                    result = msgArray[3];
                }
            Tracer.LogExit(result);
            return result;
        }
        /// <summary>
        /// Converts a WMI CIM_DATETIME string to a DateTime. CIM ends the value with a sign and a
        /// three-digit count of offset minutes, which the zzz specifier cannot read, so those
        /// digits are rewritten as hh:mm before parsing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DateTime GetDateTimeFromCIM_DATETIME(string cim_dateTime)
        {
            Tracer.LogEntrace(cim_dateTime);

            //20080519140116.000000+330
            string timeZone2 = cim_dateTime.Substring(cim_dateTime.Length - 3);
            // Trace for a value ending in ".000000+330": timeZone2 is "330", tzInt is 330, hour is
            // 5 and minute is 30, so the rebuilt text ends in ".000000+05:30". The sign stays in
            // the kept prefix, so "-300" becomes "-05:00".
            int tzInt = int.Parse(timeZone2);
            int hour = tzInt / 60;
            int minute = tzInt % 60;

            string fakeCimDT2 = cim_dateTime.Substring(0, cim_dateTime.Length - 3) + hour.ToString("00") + ":" + minute.ToString("00");

            // Because the text carries an offset, ParseExact returns the instant converted to the
            // local time zone, with Kind Local. A null provider means the current culture. Input
            // needs exactly six fraction digits and a signed three-digit offset, or parsing throws
            // FormatException.
            DateTime dt2 = DateTime.ParseExact(fakeCimDT2, "yyyyMMddHHmmss.ffffffzzz", null);

            Tracer.LogExit(dt2);

            return dt2;

        }
        /// <summary>
        /// Returns the trimmed Kerberos result code field: index 4 for 4771 and 675, index 6 for
        /// 4768 and 672, and empty for any other ID. The text can be handed to
        /// GetReasonFromKerberoPreAuthFailureCode, which matches exact strings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetDCPreAuthFailureReasonCode(string[] msgArray, int eventID)
        {
            Tracer.LogEntrace(msgArray.Count(), eventID);

            string result = string.Empty;
            if (eventID == 4771)
            {
                result = msgArray[4].Trim();
            }
            else
                if (eventID == 4768)
                {
                    result = msgArray[6].Trim();
                }
                else
                    if (eventID == 675)
                    {
                        result = msgArray[4].Trim();
                    }
                    else
                        if (eventID == 672)
                        {
                            result = msgArray[6].Trim();
                        }
            Tracer.LogExit(result);
            return result;
        }
        /// <summary>
        /// Translates a Kerberos result code string into readable text by exact, case-sensitive
        /// match. Keys are lowercase hex with no zero padding, so "0x18" matches while "0x00000018"
        /// or "0x1A" falls through. Some entries return a constant name rather than a sentence. Any
        /// unmatched code, including null, returns the empty string, since switching on a null
        /// string does not throw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetReasonFromKerberoPreAuthFailureCode(string code)
        {
            Tracer.LogEntrace(code);
            string result = string.Empty;
            switch (code)
            {
                case "0x1":
                    {
                        result = "client's entry in database has expired ";
                        break;
                    }
                case "0x2":
                    {
                        result = "server's entry in database has invalid encryption type";
                        break;
                    }
                case "0x3":
                    {
                        result = "principal is on server's exclude list";
                        break;
                    }
                case "0x4":
                    {
                        result = "decrypted ticket checksum is invalid";
                        break;
                    }
                case "0x5":
                    {
                        result = "decrypted ticket checksum failed";
                        break;
                    }
                case "0x6":
                    {
                        result = "client is unknown";
                        break;
                    }
                case "0x7":
                    {
                        result = "server is unknown";
                        break;
                    }
                case "0x8":
                    {
                        result = "postdating authority not on client's billing list";
                        break;
                    }
                case "0x9":
                    {
                        result = "client does not have forwardable tickets";
                        break;
                    }
                case "0xa":
                    {
                        result = "client may not use forwarded tickets";
                        break;
                    }
                case "0xb":
                    {
                        result = "client may not use forwardable tickets";
                        break;
                    }
                case "0xc":
                    {
                        result = "client does not have renewable tickets";
                        break;
                    }
                case "0xd":
                    {
                        result = "client may not use renewable tickets";
                        break;
                    }
                case "0xe":
                    {
                        result = "client does not have proxiable tickets";
                        break;
                    }
                case "0xf":
                    {
                        result = "client may not use proxiable tickets";
                        break;
                    }
                case "0x10":
                    {
                        result = "service does not have proxiable tickets";
                        break;
                    }
                case "0x11":
                    {
                        result = "service may not use proxiable tickets";
                        break;
                    }
                case "0x12":
                    {
                        result = "service ticket has expired";
                        break;
                    }
                case "0x13":
                    {
                        result = "service ticket has been revoked";
                        break;
                    }
                case "0x14":
                    {
                        result = "local policy will not permit forwarding of client TGT";
                        break;
                    }
                case "0x15":
                    {
                        result = "service policy will not permit forwarding of client TGT";
                        break;
                    }
                case "0x16":
                    {
                        result = "KrbFutureTicket";
                        break;
                    }
                case "0x17":
                    {
                        result = "client's key has expired";
                        break;
                    }
                case "0x18":
                    {
                        result = "PreAuthenticationFailed";
                        break;
                    }
                case "0x19":
                    {
                        result = "The requested pre-authentication is required";
                        break;
                    }
                case "0x1a":
                    {
                        result = "The server does not have a private or public key";
                        break;
                    }
                case "0x1b":
                    {
                        result = "KDC_ERR_CLIENT_NOT_TRUSTED";
                        break;
                    }
                case "0x1c":
                    {
                        result = "The Service Ticket validation failed in contacting a remote machine";
                        break;
                    }
                case "0x1d":
                    {
                        result = "KDC_ERR_INVALID_SIG";
                        break;
                    }
                case "0x1e":
                    {
                        result = "KDC_ERR_KEY_TOO_WEAK";
                        break;
                    }
                case "0x1f":
                    {
                        result = "KDC_ERR_CERTIFICATE_MISMATCH";
                        break;
                    }
                case "0x20":
                    {
                        result = "Kerberos V5 authentication is not used in this network";
                        break;
                    }
                case "0x21":
                    {
                        result = "KDC_REPLAY";
                        break;
                    }
                case "0x22":
                    {
                        result = "KDC_ERR_OUT_OF_ORDER";
                        break;
                    }
                case "0x23":
                    {
                        result = "KDC_ERR_BAD_ORDERING";
                        break;
                    }
                case "0x24":
                    {
                        result = "KDC_ERR_KEY_EXPIRED";
                        break;
                    }
                case "0x25":
                    {
                        result = "KDC_ERR_SKEY_REQUIRED";
                        break;
                    }
                case "0x26":
                    {
                        result = "KDC_ERR_NO_TGT";
                        break;
                    }
                case "0x27":
                    {
                        result = "KDC_ERR_DC_NOT_TRACKED";
                        break;
                    }
                case "0x28":
                    {
                        result = "KDC_ERR_MUST_USE_USER2USER";
                        break;
                    }
                case "0x29":
                    {
                        result = "KDC_ERR_HARDWARE_BAD_PUBLIC_KEY";
                        break;
                    }
                case "0x2a":
                    {
                        result = "KDC_ERR_HARDWARE_REQUIRED";
                        break;
                    }
                case "0x2b":
                    {
                        result = "The KDC does not have the client's public key";
                        break;
                    }
                case "0x2c":
                    {
                        result = "The KDC cannot accommodate the requested domain-identifier encryption algorithm";
                        break;
                    }
            }
            Tracer.LogExit(result);
            return result;
        }

        /// <summary>
        /// Normalizes a source address field, with checks run in order. Null or empty gives the
        /// empty string, and "localhost" in any case gives computerName. Any value containing "%%"
        /// is split on backslashes and the last piece kept, so "%%x\PC1" gives "PC1". A "%%" value
        /// with no backslash comes back whole, and anything else is returned unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static string ReFormatSourceIP(string sourceIP, string computerName)
        {
            Tracer.LogEntrace(sourceIP, computerName);
           string result = string.Empty;

            if (!string.IsNullOrEmpty(sourceIP))
            {
                // The third argument true makes this comparison ignore case, so "LOCALHOST" also
                // maps to computerName.
                if (string.Compare(sourceIP, "localhost", true) == 0)
                {
                    result = computerName;
                }
                else
                    if (sourceIP.Contains("%%"))
                    {
                        // RemoveEmptyEntries drops the empty pieces left by leading, trailing or
                        // doubled backslashes. arr is never empty here, because the value contains
                        // "%%", which is not a backslash.
                        string[] arr = sourceIP.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                        result = arr[arr.Count() - 1];
                    }
                    else
                        if (string.Compare(sourceIP, "%%1538") == 0)
                        {
                            result = computerName;
                        }
                        else
                        {
                            // Ordinary addresses and host names pass through untouched, including
                            // any whitespace.
                            result = sourceIP;
                        }
            }

            Tracer.LogExit(result);
            return result;
        }

        /// <summary>
        /// Returns the failure reason for a record. For the older IDs the ID alone implies the
        /// reason, so msgArray is not indexed for them. For 4625 a status code is looked up in
        /// LogonFailureCode2008Dict. 536-538 and all other IDs yield NotFound, though a null
        /// msgArray still throws at the Count() call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static LogonFailureReason GetLogonFailureReason(string[] msgArray, int eventID)
        {
            Tracer.LogEntrace(msgArray.Count(), eventID);
            LogonFailureReason result = LogonFailureReason.NotFound;

            switch (eventID)
            {
                case 529:
                    {
                        result = LogonFailureReason.UnKnownUserNameOrBadPassword;
                        break;
                    }
                case 530:
                    {
                        result = LogonFailureReason.UserLogonTimeRestriction;
                        break;
                    }
                case 531:
                    {
                        result = LogonFailureReason.AccountDisabled;
                        break;
                    }
                case 532:
                    {
                        result = LogonFailureReason.AccountExpired;
                        break;
                    }
                case 533:
                    {
                        // 533 and 534 both map to NoLogonRightAtThisMachine, so callers cannot
                        // tell those two IDs apart from the result.
                        result = LogonFailureReason.NoLogonRightAtThisMachine;
                        break;
                    }
                case 534:
                    {
                        result = LogonFailureReason.NoLogonRightAtThisMachine;
                        break;
                    }
                case 535:
                    {
                        result = LogonFailureReason.PasswordExpired;
                        break;
                    }
                case 539:
                    {
                        result = LogonFailureReason.UserLockedOut;
                        break;
                    }
                case 4625:
                    {
                        // Index 7 is tried first, and index 9 is used only when index 7 has no
                        // table entry, so a known code at 7 wins even if 9 also holds one. Both
                        // fields are passed untrimmed, so padded codes miss the table and give
                        // NotFound.
                        result = GetReasonTypeFromCode(msgArray[7]);
                        if (result == LogonFailureReason.NotFound)
                        {
                            result = GetReasonTypeFromCode(msgArray[9]);//OS2008
                        }
                        break;
                    }

                // Listed explicitly, but they share the default path and return NotFound.
                case 536:
                case 537:
                case 538:
                default:
                    {
                        result = LogonFailureReason.NotFound;
                        break;
                    }
            }

            Tracer.LogExit(result);

            return result;
        }
        /// <summary>
        /// Looks the code up in the lazily built table and returns NotFound for codes that are
        /// absent. The first call anywhere builds the table through the property getter.
        /// Dictionary.ContainsKey throws ArgumentNullException for a null code, so a null field
        /// from a 4625 record surfaces here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static LogonFailureReason GetReasonTypeFromCode(string code)
        {
            Tracer.LogEntrace(code);

            LogonFailureReason result = LogonFailureReason.NotFound;

            if (LogonFailureCode2008Dict.ContainsKey(code))
            {
                result = LogonFailureCode2008Dict[code];
            }

            Tracer.LogExit(result);
            return result;
        }
    }
}
