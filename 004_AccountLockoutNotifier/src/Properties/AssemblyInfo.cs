using System.Reflection;

// The service ships with the setup of the same version; SetUpModeUtil compares the two.
[assembly: AssemblyVersion("2.0.0.0")]
[assembly: AssemblyFileVersion("2.0.0.0")]
