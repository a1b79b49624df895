/*
 * Works out the installation folder paths from a folder the user gives. The constructor settles
 * the root folder once. Every getter then combines that root with a fixed folder or file name, and
 * the service executable path builds on the Windows files folder.
 */
using System;
using System.IO;
using ElreVan.Utilities;
using ElreVan.Common;

namespace ALASetup
{
    public class InstallPathUtil
    {
        string userGivenPath = string.Empty;
        /// <summary>
        /// Set once in the constructor and never changed afterwards. All the path getters derive
        /// from it.
        /// </summary>
        string QUABERIODirectoryPath = string.Empty;

        public InstallPathUtil(string userGivenPath)
        {
            Tracer.LogEntrace(userGivenPath);

            this.userGivenPath = userGivenPath;
            SetQUABERIODirectoryPath();

            Tracer.LogExit();
        }

        void SetQUABERIODirectoryPath()
        {
            Tracer.LogEntrace();

            DirectoryInfo di = new DirectoryInfo(userGivenPath);

            // Appends the folder name only when the given path does not already end in it, with
            // case ignored. For example, "C:\Tools" becomes "C:\Tools" joined with
            // Constants.QUABERIODirectoryFileName, while a path already ending in that name is kept as
            // it is.
            if (!di.Name.Equals(Constants.QUABERIODirectoryFileName, StringComparison.InvariantCultureIgnoreCase))
                QUABERIODirectoryPath = Path.Combine(userGivenPath, Constants.QUABERIODirectoryFileName);
            else if (di.Name.Equals(Constants.QUABERIODirectoryFileName, StringComparison.InvariantCultureIgnoreCase))
                QUABERIODirectoryPath = userGivenPath;

            Tracer.LogExit();
        }

        public string GetQUABERIODirectoryPath()
        {
            Tracer.LogEntrace();

            string dirPath = string.Empty;
            dirPath = QUABERIODirectoryPath;

            Tracer.LogExit(dirPath);
            return dirPath;
        }

        public string GetWindowsFilesDirectoryPath()
        {
            Tracer.LogEntrace();

            string dirPath = string.Empty;
            dirPath = Path.Combine(QUABERIODirectoryPath, AppFolderList.WindowsFiles);

            Tracer.LogExit(dirPath);
            return dirPath;
        }

        public string GetWebClientFilesDirectoryPath()
        {
            Tracer.LogEntrace();

            string dirPath = string.Empty;
            dirPath = Path.Combine(QUABERIODirectoryPath, AppFolderList.AccountLockoutAnalyzerWeb);

            Tracer.LogExit(dirPath);
            return dirPath;
        }

        public string GetJALTServiceExePath()
        {
            Tracer.LogEntrace();

            string filePath = string.Empty;
            // Reuses GetWindowsFilesDirectoryPath, so the executable always sits inside the
            // Windows files folder.
            filePath = Path.Combine(GetWindowsFilesDirectoryPath(), AppFileList.ElreVanAccountLockoutAnalyzerService);

            Tracer.LogExit(filePath);
            return filePath;

        }
    }
}
