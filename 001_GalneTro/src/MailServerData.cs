/*
 * A serializable data holder for one set of mail server settings, with simple get/set properties
 * over private fields. The port and timeout are held as decimals, and the database code converts
 * them to and from integers.
 */
using System;

namespace GalneTro
{   
    [Serializable]
    public class MailServerData
    {
        string userName;
        string password;
        string smtpServer;
        /// <summary>
        /// The port starts at 1 rather than 0 when it is never assigned, so an unset instance still
        /// reports a nonzero port.
        /// </summary>
        decimal smtp_port = 1;
        bool useSSL;
        decimal timeOut;
        bool highPriority;
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }
        public string SMTPServer
        {
            get { return smtpServer; }
            set { smtpServer = value; }
        }
        public decimal SMTPPort
        {
            get { return smtp_port; }
            set { smtp_port = value; }
        }
        public bool UseSSL
        {
            get { return useSSL; }
            set { useSSL = value; }
        }
        public decimal TimeOut
        {
            get { return timeOut; }
            set { timeOut = value; }
        }
        /// <summary>
        /// The lower-case property name is the one used by the settings code, backed by the
        /// highPriority field.
        /// </summary>
        public bool isHighPriority
        {
            get { return highPriority; }
            set { highPriority = value; }
        }
    }
}
