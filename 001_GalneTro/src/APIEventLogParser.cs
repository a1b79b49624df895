/*
 * Turns one raw event-log record buffer into an EventLogWrapper. GetEventLogWrapper copies the
 * fixed header out of a pinned buffer. It then reads the source and computer names that follow the
 * header, and jumps to the header's StringOffset for the insertion strings. ReadString shares a
 * by-ref offset with its caller, so back-to-back calls read back-to-back strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace GalneTro
{
    /// <summary>
    /// Reads one raw EVENTLOGRECORD, as ReadEventLog returns it, into an EventLogWrapper: the fixed
    /// header, then the source and computer names, then the insertion strings at StringOffset.
    /// </summary>
    public class APIEventLogParser
    {
        private static readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public EventLogWrapper GetEventLogWrapper(byte[] rawRecord)
        {
            APIEventLogUtilities.EVENTLOGRECORD header;
            // Pinning stops the garbage collector from moving the array while PtrToStructure reads
            // from its address.
            GCHandle pinned = GCHandle.Alloc(rawRecord, GCHandleType.Pinned);
            try
            {
                // PtrToStructure copies the bytes into a struct value, so header stays valid after
                // the handle is freed below.
                header = (APIEventLogUtilities.EVENTLOGRECORD)Marshal.PtrToStructure(pinned.AddrOfPinnedObject(), typeof(APIEventLogUtilities.EVENTLOGRECORD));
            }
            finally
            {
                pinned.Free();
            }

            // The names begin right after the fixed header, so the header's marshalled size is
            // their first offset.
            int offset = Marshal.SizeOf(typeof(APIEventLogUtilities.EVENTLOGRECORD));
            string sourceName = ReadString(rawRecord, ref offset);
            string computerName = ReadString(rawRecord, ref offset);

            var strings = new List<string>();
            // The position reached after the computer name is discarded; the insertion strings are
            // found only through the header field.
            offset = (int)header.StringOffset;
            // The loop ends at NumStrings or at the end of the buffer. A record holding fewer
            // strings than its count gives a shorter array instead of reading past the array.
            for (int i = 0; i < header.NumStrings && offset < rawRecord.Length; i++)
                strings.Add(ReadString(rawRecord, ref offset));

            var wrapper = new EventLogWrapper();
            wrapper.EventID = (int)header.EventID;
            wrapper.RecordID = header.RecordNumber;
            // The header times count seconds since 1970 UTC. For example, 86400 becomes 2 January
            // 1970 00:00 with Kind Utc.
            wrapper.TimeGenerated = unixEpoch.AddSeconds(header.TimeGenerated);
            wrapper.TimeWritten = unixEpoch.AddSeconds(header.TimeWritten);
            wrapper.DCName = computerName;
            wrapper.SourceName = sourceName;
            wrapper.Message = strings.ToArray();
            return wrapper;
        }

        /// <summary>A null-terminated UTF-16 string at offset; offset moves past its terminator.</summary>
        private static string ReadString(byte[] record, ref int offset)
        {
            int end = offset;
            // The scan steps two bytes at a time, looking for a 0x0000 UTF-16 terminator. For a
            // 10-byte buffer with no terminator from offset 4, end stops at 10, so the string
            // takes bytes 4 to 9.
            while (end + 1 < record.Length && (record[end] != 0 || record[end + 1] != 0))
                end += 2;
            string value = Encoding.Unicode.GetString(record, offset, end - offset);
            // The offset skips the two terminator bytes. An immediate terminator gives an empty
            // string and moves the offset by 2.
            offset = end + 2;
            return value;
        }
    }
}
