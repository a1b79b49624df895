/*
 * Holds a table-name constant. ErrorLogDB is a public static field, not readonly, so it can be
 * reassigned at runtime.
 */
namespace GalneTro
{
    /// <summary>
    /// This class is used to store table names and column names which are used in the application to avoid hard coding.
    /// </summary>
    public class SqlTableInformation
    {

        #region ErrorLog

        public static string ErrorLogDB = "ErrorLogDB";

        #endregion
    }
}
