/*
 * Holds one event log record as plain get/set properties. The user name, source host and
 * pre-authentication failure code are parsed from Message by EventLogHelper when read while empty.
 * Set Message, EventID and, for the host, DCName first: a non-empty parsed value is cached and is
 * not recomputed if those change.
 */
using System;
namespace GalneTro
{
    /// <summary>
    /// The cached parsed values are fields, so they are serialized along with everything else.
    /// </summary>
    [Serializable()]
    public class EventLogWrapper
    {
        /// <summary>
        /// Both IDs start at -1 until a caller assigns them.
        /// </summary>
        private int eventID = -1;
        private long recordNumber = -1L;
        private string dcName = string.Empty;
        private string[] message;
        private string userName = string.Empty;
        private string sourceHostName = string.Empty;
        private DateTime timeGenerated = DateTime.MinValue;
        private DateTime timeWritten = DateTime.MinValue;
        private bool isOtherDcWithPrimaryAuth;
        /// <summary>
        /// Reason is kept as a string and starts as the name of ClientReasonFoundType.Processing.
        /// </summary>
        private string reason = ClientReasonFoundType.Processing.ToString();
        private string preAuthFailureCode = string.Empty;
        private string sourceName = string.Empty;

        public int EventID
        {
            get { return eventID; }
            set { eventID = value; }
        }
        public long RecordID
        {
            get { return recordNumber; }
            set { recordNumber = value; }
        }

        public string DCName
        {
            get { return dcName; }
            set { dcName = value; }
        }
        public string[] Message
        {
            get { return message; }
            set { message = value; }
        }

        public string UserName
        {
            get
            {
                // Only a null or empty cache triggers parsing, so a helper result that is empty is
                // asked for again on every read.
                if (string.IsNullOrEmpty(userName))
                    userName = EventLogHelper.GetUserName(Message, EventID);
                return userName;
            }
            set { userName = value; }
        }
        public string SourceHostName
        {
            get
            {
                // Unlike the other lazy getters, this one also passes DCName to the helper.
                if (string.IsNullOrEmpty(sourceHostName))
                    sourceHostName = EventLogHelper.GetSourceIP(Message, DCName, EventID);
                return sourceHostName;
            }
            set { sourceHostName = value; }
        }
        public DateTime TimeGenerated
        {
            get { return timeGenerated; }
            set { timeGenerated = value; }
        }
        public DateTime TimeWritten
        {
            get { return timeWritten; }
            set { timeWritten = value; }
        }
        public bool IsOtherDcWithPrimaryAuth
        {
            get { return isOtherDcWithPrimaryAuth; }
            set { isOtherDcWithPrimaryAuth = value; }
        }
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }
        public string PreauthFailureCode
        {
            get
            {
                // Assigning any non-empty value through the setter skips parsing from Message.
                if (string.IsNullOrEmpty(preAuthFailureCode))
                    preAuthFailureCode = EventLogHelper.GetDCPreAuthFailureReasonCode(Message, EventID);
                return preAuthFailureCode;
            }
            set { preAuthFailureCode = value; }
        }
        public string SourceName
        {
            get { return sourceName; }
            set { sourceName = value; }
        }

        /// <summary>
        /// The parameterless constructor does nothing, so every field keeps its initializer value.
        /// </summary>
        public EventLogWrapper()
        {
        }
    }
}
