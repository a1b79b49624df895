/*
 * Provides static helpers that test, save and load the single stored outgoing mail server
 * configuration, with MailServerData carrying the values between the caller and the database row.
 * Save encrypts the password with EncryptDecrypt.EncryptDecryptKey, and Load decrypts it with the
 * same key, so both sides must use that key for a stored password to read back correctly. The test
 * sends one message using the supplied settings and reports the outcome through the out message.
 * Every method records its entry and exit through Tracer.
 */
using ElreVan.Utilities;
using System;
using System.Linq;

namespace GalneTro
{
    public class MailServerSettings
    {
        public static bool TestMailServerSettings(MailServerData mailServerData, out string message)
        {
            Tracer.LogEntrace();
            message = string.Empty;
    
            bool result = false;
            EncryptDecrypt ens = new EncryptDecrypt();

            string fromEmail = Resources.FromAddress;
            string toEmail = Resources.ToAddress;

            // The decimal port is converted through its text form, so a port of 587m becomes "587"
            // and then 587. The sender and recipient come from resources rather than from
            // mailServerData.
            SMTPMailClient smc = new SMTPMailClient(mailServerData.UserName, mailServerData.Password, mailServerData.SMTPServer, Int32.Parse(mailServerData.SMTPPort.ToString()), fromEmail, toEmail, mailServerData.UseSSL);
            try
            {
                // Any exception raised while sending is caught below and reported as a false
                // result instead of propagating to the caller.
                smc.SendMail(mailServerData.UserName);
                result = true;
                message = Resources.TestMailServerSuccessful;
            }
            catch (Exception ex)
            {
                result = false;
                Tracer.LogException(ex);
                // The failure message joins the resource prefix with the exception text, so the
                // user sees why sending failed.
                message = Resources.CanNotSendTestEMail + ex.Message;
            }
            Tracer.LogExit(result, message);
            return result;
        }

        public static bool SaveMaileServerSettingsDataInDB(MailServerData mailServerData, out string message)
        {
            Tracer.LogEntrace();
            bool result = false;
            ConfigMailServer cms = null;
            using (DBWrapper cs = new DBWrapper())
            {
                QuaberioDBDataContext db = cs.DB;
                EncryptDecrypt ens = new EncryptDecrypt();
                // The table is treated as holding one configuration. When any row exists, the
                // first one is overwritten in place; otherwise a new row is queued for insert.
                int rowCount = db.ConfigMailServers.Count();
                if (0 < rowCount)
                {
                    cms = db.ConfigMailServers.FirstOrDefault();
                    cms.userName = mailServerData.UserName;
                    // Only the encrypted form of the password is stored;
                    // LoadMaileServerSettingsDataFromDB reverses it with the same key.
                    cms.passWord = ens.Encrypt(mailServerData.Password, EncryptDecrypt.EncryptDecryptKey);
                    cms.mailServer = mailServerData.SMTPServer;
                    cms.portAddress = mailServerData.SMTPPort;
                    cms.timeOut = mailServerData.TimeOut;
                    cms.isUseSSL = mailServerData.UseSSL;
                    cms.isHighPriority = mailServerData.isHighPriority;
                    result = true;
                }
                else
                {
                    cms = new ConfigMailServer()
                    {
                        userName = mailServerData.UserName,
                        passWord = ens.Encrypt(mailServerData.Password, EncryptDecrypt.EncryptDecryptKey),
                        portAddress = Int32.Parse(mailServerData.SMTPPort.ToString()),
                        mailServer = mailServerData.SMTPServer,
                        timeOut = mailServerData.TimeOut,
                        isHighPriority = mailServerData.isHighPriority,
                        isUseSSL = mailServerData.UseSSL
                    };
                    db.ConfigMailServers.InsertOnSubmit(cms);
                    result = true;
                }
                // A single SubmitChanges call writes either the update or the insert, and it must
                // run before the DBWrapper is disposed at the end of the using block.
                db.SubmitChanges();
                if (result)
                    message = Resources.TheEmailServerConfigurationSavedSuccessfully;
                else
                    message = Resources.CanNotSaveEmailServerConfiguration;
            }
            Tracer.LogExit(result, message);
            return result;
        }

        public static MailServerData LoadMaileServerSettingsDataFromDB()
        {
            Tracer.LogEntrace();
            using (DBWrapper cs = new DBWrapper())
            {
                QuaberioDBDataContext db = cs.DB;
                // Reads the first configuration row, or null when the table is empty.
                ConfigMailServer cms = db.ConfigMailServers.FirstOrDefault();
                EncryptDecrypt ens = new EncryptDecrypt();

                if (cms != null)
                {
                    MailServerData mailServerData = new MailServerData()
                    {
                        UserName = cms.userName,
                        Password = ens.Decrypt(cms.passWord, EncryptDecrypt.EncryptDecryptKey),
                        SMTPServer = cms.mailServer,
                        SMTPPort = (decimal)cms.portAddress,
                        TimeOut = (decimal)cms.timeOut,
                        UseSSL = (bool)cms.isUseSSL,
                        isHighPriority = (bool)cms.isHighPriority
                    };
                    Tracer.LogExit();
                    return mailServerData;
                }
            }
            // Reached only when no configuration row exists. Callers receive null and must handle
            // the absence of settings.
            Tracer.LogExit(Resources.ThereWasError);
            return null;
        }
    }
}
