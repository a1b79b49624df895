/*
 * The wizard's scope page: the domains the product monitors, each with the account it reads
 * them as. Add picks a domain of the forest (DiscoverdDomains) and asks for its account
 * (SelectUser); the pair is checked against the domain (CheckADAuthAndPermission) before the
 * scope is listed. Edit asks again for the selected scope's account; Remove drops it.
 * GetScopeDetails hands each scope to the install as its ScopeDetails XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElreVan.ElreVanSystem.Security;
using ElreVan.Utilities;
using GalneTro;

namespace ALASetup
{
    public partial class AddorEditScope : UserControl
    {
        /// <summary>
        /// The page's only state. ShowScopes adds one list view row per entry in list order, so a
        /// selected row index in lvScopes is also the index of its scope here, and Edit and Remove
        /// depend on that.
        /// </summary>
        private readonly List<ScopeDetails> scopes = new List<ScopeDetails>();

        public AddorEditScope()
        {
            InitializeComponent();
        }

        /// <summary>At least one scope must be listed.</summary>
        public bool ControlValidate(out string message)
        {
            // The message stays empty once any scope is listed; the returned flag and the message
            // are both decided by the count alone.
            message = scopes.Count == 0 ? "Please add at least one domain to monitor." : string.Empty;
            return scopes.Count > 0;
        }

        public List<string> GetScopeDetails()
        {
            // Each scope becomes its own XML string, in list order; with no scopes the result is
            // an empty list.
            return scopes.Select(s => ScopeDetails.GetScopeDetailAsXElement(s).ToString()).ToList();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            try
            {
                Dictionary<string, string> domain;
                // The selection is read inside the using block, before the domain dialog is
                // disposed and before the account dialog opens.
                using (DiscoverdDomains discoverdDomains = new DiscoverdDomains())
                {
                    if (discoverdDomains.ShowDialog(this) != DialogResult.OK)
                        return;
                    domain = discoverdDomains.GetSelectedDomain();
                }
                // An empty dictionary means nothing was picked. Otherwise the "Domain-Name" and
                // "Server-Name" keys are read, and a missing key throws KeyNotFoundException,
                // which the catch below logs and shows.
                if (domain.Count == 0)
                    return;
                // A domain is added at most once, compared without case, so "corp.local" matches
                // an existing "CORP.LOCAL". The stored name is the one resolved in AskForAccount,
                // not the picked one.
                if (scopes.Any(s => s.DomainName.Equals(domain["Domain-Name"], StringComparison.OrdinalIgnoreCase)))
                {
                    MessageBox.Show(Common.scopeAlreadyAdded, "Scope", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                ScopeDetails scope = AskForAccount(domain["Domain-Name"], domain["Server-Name"]);
                if (scope != null)
                    scopes.Add(scope);
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                MessageBox.Show(ex.Message, "Scope", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Reached after success, cancel of the account dialog or an exception; the early
            // returns above skip both the redraw and the exit trace.
            ShowScopes();
            Tracer.LogExit();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            Tracer.LogEntrace();
            if (lvScopes.SelectedIndices.Count == 0)
                return;
            // Only the first selected row is used. Its index is valid for scopes because rows
            // mirror the list.
            int index = lvScopes.SelectedIndices[0];
            try
            {
                // The account is asked for again with the stored domain and controller. If the
                // dialog is cancelled the old scope stays; on success the whole entry is replaced
                // with freshly resolved names.
                ScopeDetails scope = AskForAccount(scopes[index].DomainName, scopes[index].DomainController);
                if (scope != null)
                    scopes[index] = scope;
            }
            catch (Exception ex)
            {
                Tracer.LogException(ex);
                MessageBox.Show(ex.Message, "Scope", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            ShowScopes();
            Tracer.LogExit();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lvScopes.SelectedIndices.Count == 0)
                return;
            // Removing at the row index works because the list view is rebuilt from scopes in the
            // same order.
            scopes.RemoveAt(lvScopes.SelectedIndices[0]);
            ShowScopes();
        }

        /// <summary>
        /// Asks for the domain's account until it is accepted or the dialog is cancelled (null).
        /// The scope keeps the names the domain resolved.
        /// </summary>
        private ScopeDetails AskForAccount(string domainName, string serverName)
        {
            // The account dialog is built in code around a SelectUser control. The buttons'
            // DialogResult values close the modal form, and AcceptButton and CancelButton map
            // Enter and Esc to them.
            using (Form dialog = new Form())
            using (SelectUser selectUser = new SelectUser())
            {
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Image = Properties.Resources.ok, ImageAlign = System.Drawing.ContentAlignment.MiddleLeft, Location = new System.Drawing.Point(296, 214) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Image = Properties.Resources.Cancel, ImageAlign = System.Drawing.ContentAlignment.MiddleLeft, Location = new System.Drawing.Point(377, 214) };
                dialog.Text = Common.SelectUser_Header + " (" + domainName + ")";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.MaximizeBox = dialog.MinimizeBox = false;
                dialog.ClientSize = new System.Drawing.Size(461, 245);
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                dialog.Controls.AddRange(new Control[] { selectUser, ok, cancel });
                // A form closed from ShowDialog is hidden, not disposed, so after a failed check
                // the same dialog reopens with the user's input still in place. Cancel or closing
                // it ends the loop.
                while (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    string message, resolvedUserName, resolvedServerName, domainDN;
                    // The check against the domain runs only when the input passes SelectUser's
                    // own validation. Either failure fills message, which is shown before the
                    // dialog is offered again.
                    if (!selectUser.ValidateCreateSelectUser(out message) ||
                        !new CheckADAuthAndPermission(domainName, serverName, selectUser.SelectedUserName, selectUser.Password)
                            .IsAuthenticatedScope(out message, out resolvedUserName, out resolvedServerName, out domainDN))
                    {
                        MessageBox.Show(message, "Scope", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        continue;
                    }
                    // The scope takes the domain name derived from the returned DN and the server
                    // and user names as resolved by the check, so they can differ from what was
                    // passed in. The password is kept as a SecureString.
                    return new ScopeDetails(ActiveDirectoryUtility.GetDomainNameFromDN(domainDN), domainDN, resolvedServerName, resolvedUserName,
                        SecureStringUtil.GetSecureStringFromPasswordString(selectUser.Password));
                }
                return null;
            }
        }

        private void ShowScopes()
        {
            // The list view is fully rebuilt on each call, with domain, controller and user
            // columns.
            lvScopes.Items.Clear();
            foreach (ScopeDetails scope in scopes)
                lvScopes.Items.Add(new ListViewItem(new[] { scope.DomainName, scope.DomainController, scope.UserName }));
        }
    }
}
