/*
 * The setup's choices: what Program runs (SetUpMode), which database the install uses
 * (SQLServerType, whose names are stored as text) and how the web client is hosted in IIS
 * (HostMethod).
 */
namespace ALASetup
{
    /// <summary>Chosen by SetUpModeUtil from the installed service, or by Program's "/uninstall" argument.</summary>
    public enum SetUpMode
    {
        install,
        Reinstall,
        UpGrade,
        DownGrade,
        uninstall
    }

    /// <summary>SQL Server (any edition reached by name) or SQL Server Compact beside the service.</summary>
    public enum SQLServerType
    {
        SqlExpress,
        SqlCompactEdition
    }

    /// <summary>A virtual directory under an existing IIS site, or a new site of its own.</summary>
    public enum HostMethod
    {
        virtualdirectory,
        website
    }
}
