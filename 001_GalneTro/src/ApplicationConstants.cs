using System;

namespace GalneTro.ApplicationConstants
{
    /// <summary>Keys of the host dictionaries that DomainUtilities builds from the directory.</summary>
    public static class XMLTags
    {
        public const string HostName = "HostName";
        public const string OSType = "OSvsn";
    }

    /// <summary>Values stored in Computer.PermissionStatus.</summary>
    public static class PermissionStauses
    {
        public const string Sufficient = "Sufficient";
        public const string Insufficient = "Insufficient";
    }

    public static class XMLValues
    {
        public const string yes = "yes";
    }
}
