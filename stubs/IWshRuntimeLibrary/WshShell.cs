// Stand-in for the Windows Script Host object model's COM interop (Interop.IWshRuntimeLibrary,
// from wshom.ocx): the shell object that makes shortcuts. There is no shell link format here, so
// Save writes the shortcut's target, arguments and icon to the .lnk path as lines of text.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShellClass
    {
        /// <summary>A shortcut to be saved at the given .lnk path, as WSH returns it (typed object).</summary>
        public object CreateShortcut(string PathLink) => new WshShortcut(PathLink);

        private class WshShortcut : IWshShortcut
        {
            private readonly string fullName;
            public WshShortcut(string pathLink) { fullName = Path.GetFullPath(pathLink); }
            public string TargetPath { get; set; } = "";
            public string Arguments { get; set; } = "";
            public string IconLocation { get; set; } = "";

            public void Save()
            {
                File.WriteAllLines(fullName, new[]
                {
                    "TargetPath=" + TargetPath,
                    "Arguments=" + Arguments,
                    "IconLocation=" + IconLocation,
                });
            }
        }
    }
}
