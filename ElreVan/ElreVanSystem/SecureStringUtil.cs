using System;
using System.Runtime.InteropServices;
using System.Security;

namespace ElreVan.ElreVanSystem.Security
{
    /// <summary>Converts passwords between plain text and SecureString.</summary>
    public static class SecureStringUtil
    {
        public static string GetPasswordStringFromSecureString(SecureString secureString)
        {
            if (secureString == null)
                return string.Empty;
            IntPtr pointer = Marshal.SecureStringToGlobalAllocUnicode(secureString);
            try
            {
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }

        public static SecureString GetSecureStringFromPasswordString(string password)
        {
            var secureString = new SecureString();
            foreach (char c in password ?? string.Empty)
                secureString.AppendChar(c);
            secureString.MakeReadOnly();
            return secureString;
        }
    }
}
