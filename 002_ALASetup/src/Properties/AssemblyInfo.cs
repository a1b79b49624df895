using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("ALASetup")]
[assembly: AssemblyDescription("Setup of ElreVan Account Lockout Tool")]
[assembly: AssemblyCompany("ElreVan Technologies")]
[assembly: AssemblyProduct("ElreVan Account Lockout Tool")]
[assembly: ComVisible(false)]
// SetUpModeUtil compares this with the installed service's version and with PreviousVersions.
[assembly: AssemblyVersion("2.0.0.0")]
[assembly: AssemblyFileVersion("2.0.0.0")]
