/*
 * Grants a Windows account read, write, execute and list rights on a folder, inherited by its
 * files and subfolders. The public overload wraps a path in DirectoryInfo and calls the private
 * one.
 */
using System;
using ElreVan.Utilities;
using System.DirectoryServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;

namespace ALASetup
{
    public class ADUsers
    {
        static void SetFolderPermission(DirectoryInfo directoryInfo, string name)
        {
            Tracer.LogEntrace(name);

            try
            {

                DirectorySecurity ds = directoryInfo.GetAccessControl();
                // An unknown account or missing rights throw inside the try, and the exception is
                // logged and not rethrown, so callers get no sign of failure.
                IdentityReference sid = new NTAccount(name);
                FileSystemAccessRule fsar = new FileSystemAccessRule(sid, FileSystemRights.Read
                    | FileSystemRights.Write
                    | FileSystemRights.ReadAndExecute |
                    FileSystemRights.ListDirectory
                    , InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                    PropagationFlags.None, AccessControlType.Allow);
                // The rule is added alongside the existing entries, and nothing changes on disk
                // until SetAccessControl writes the ACL back.
                ds.AddAccessRule(fsar);
                directoryInfo.SetAccessControl(ds);
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
            }

            Tracer.LogExit();
        }

        public static void SetFolderPermission(string filePath, string name)
        {
            Tracer.LogEntrace(name);

            DirectoryInfo saveFolder = new DirectoryInfo(filePath);
            SetFolderPermission(saveFolder, name);

            Tracer.LogExit();
        }
    }
}
