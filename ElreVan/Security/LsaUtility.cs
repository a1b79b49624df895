using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace ElreVan.Security
{
    /// <summary>Grants user rights (such as SeServiceLogonRight) to an account through the local security authority (advapi32).</summary>
    public class LsaUtility
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_UNICODE_STRING
        {
            public ushort Length;
            public ushort MaximumLength;
            public IntPtr Buffer;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_OBJECT_ATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public IntPtr ObjectName;
            public uint Attributes;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
        }

        private const uint POLICY_CREATE_ACCOUNT = 0x10;
        private const uint POLICY_LOOKUP_NAMES = 0x800;

        [DllImport("advapi32.dll", PreserveSig = true)]
        private static extern uint LsaOpenPolicy(ref LSA_UNICODE_STRING systemName, ref LSA_OBJECT_ATTRIBUTES attributes, uint access, out IntPtr policy);

        [DllImport("advapi32.dll", PreserveSig = true)]
        private static extern uint LsaAddAccountRights(IntPtr policy, byte[] accountSid, LSA_UNICODE_STRING[] rights, uint count);

        [DllImport("advapi32.dll")]
        private static extern uint LsaClose(IntPtr policy);

        [DllImport("advapi32.dll")]
        private static extern int LsaNtStatusToWinError(uint status);

        /// <summary>Gives the account ("DOMAIN\user") the right on this machine; throws Win32Exception when LSA refuses.</summary>
        public void SetRight(string accountName, string privilegeName)
        {
            var sid = (SecurityIdentifier)new NTAccount(accountName).Translate(typeof(SecurityIdentifier));
            byte[] sidBytes = new byte[sid.BinaryLength];
            sid.GetBinaryForm(sidBytes, 0);

            var systemName = new LSA_UNICODE_STRING();
            var attributes = new LSA_OBJECT_ATTRIBUTES { Length = Marshal.SizeOf(typeof(LSA_OBJECT_ATTRIBUTES)) };
            IntPtr policy;
            Check(LsaOpenPolicy(ref systemName, ref attributes, POLICY_CREATE_ACCOUNT | POLICY_LOOKUP_NAMES, out policy));
            IntPtr buffer = Marshal.StringToHGlobalUni(privilegeName);
            try
            {
                var right = new LSA_UNICODE_STRING
                {
                    Buffer = buffer,
                    Length = (ushort)(privilegeName.Length * UnicodeEncodingSize),
                    MaximumLength = (ushort)((privilegeName.Length + 1) * UnicodeEncodingSize)
                };
                Check(LsaAddAccountRights(policy, sidBytes, new[] { right }, 1));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
                LsaClose(policy);
            }
        }

        private const int UnicodeEncodingSize = 2;

        private static void Check(uint status)
        {
            if (status != 0)
                throw new Win32Exception(LsaNtStatusToWinError(status));
        }
    }
}
