/*
 * Shows the innermost exception of the server's last error on the error page. The message, source
 * and stack trace are HTML-encoded into three labels. When no error is pending, the labels are
 * left unchanged.
 */
namespace LanreVik
{
    using System;
    using GalneTro;
    using System.Web.UI;
    using ElreVan.Utilities;

    /// <summary>
    /// The errorpage.
    /// </summary>
    public partial class errorpage : Page
    {
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled)
            {
                Tracer.LogEntrace();
            }

            // GetLastError returns null when no error is pending, for example when the page is
            // requested directly.
            Exception exc = Server.GetLastError();

            if (exc != null && exc.GetBaseException() != null)
            {
                // GetBaseException follows the InnerException chain to the root exception, and
                // that root is what gets displayed.
                exc = exc.GetBaseException();
                // Encoding stops message text that contains markup characters from being rendered
                // as HTML.
                this.lblError.Text = Server.HtmlEncode(exc.Message);
                this.lblSource.Text = Server.HtmlEncode(exc.Source);
                this.lblStack.Text = Server.HtmlEncode(exc.StackTrace);
            }

            if (Constants.IsDebugEnabled)
            {
                Tracer.LogExit();
            }
        }
    }
}
