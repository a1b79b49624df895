/*
 * Dialog that lists the domains of the current forest and lets the user pick one. The constructor
 * builds the controls and fills the list at once, pairing each domain name with the DNS host name
 * of its PDC role owner. OK and Cancel only set DialogResult, which closes the modal dialog; the
 * caller then calls GetSelectedDomain to read the choice as a two-key dictionary.
 */
#region Namespace Directives

using System;
using System.Windows.Forms;
using System.DirectoryServices.ActiveDirectory;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Permissions;
using ElreVan.Utilities;
using System.Runtime.CompilerServices;

#endregion

namespace ALASetup
{
    public partial class DiscoverdDomains : Form
    {
        #region Constructor

        /// <summary>
        /// Sets the available domains in the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DiscoverdDomains()
        {
            InitializeComponent();
            // The list is filled inside the constructor, so the directory queries run before the
            // form shows; an exception from Forest.GetCurrentForest, as when the machine is not in
            // a domain, is not caught and leaves the constructor.
            ListAvailableDomains();
        }

        #endregion

        #region Methods...

        #region ListAvailableDomains
        /// <summary>
        /// Gets the domains from the forest and show them in the list for selection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ListAvailableDomains()
        {
            Tracer.LogEntrace();
            using (Forest forest = Forest.GetCurrentForest())
            {
                DomainCollection domains = forest.Domains;
                string pdcServerName;
                ListBoxItemWithTag itemToBeAdded;
                foreach (Domain domain in domains)
                {
                    Tracer.Log(domain.Name);
                    try
                    {
                        // Reads the dnshostname attribute of the PDC role owner's directory entry; an
                        // unreachable domain or an empty attribute throws, and the catch below logs it
                        // and leaves that domain out of the list.
                        using (DomainController pdc = domain.PdcRoleOwner)
                        using (var pdcEntry = pdc.GetDirectoryEntry())
                        {
                            pdcServerName = pdcEntry.Properties["dnshostname"][0].ToString();
                        }
                        itemToBeAdded = new ListBoxItemWithTag(domain.Name, pdcServerName);
                        lbAvailableDomains.Items.Add(itemToBeAdded);
                    }
                    catch (Exception ex)
                    {
                        Tracer.LogException(ex);
                    }
                    finally
                    {
                        domain.Dispose();
                    }
                }
            }
            Tracer.LogExit();
        }
        #endregion

        #region btOK_Click
        /// <summary>
        /// Button Click event
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btOK_Click(object sender, EventArgs e) => DialogResult = DialogResult.OK;
        #endregion

        #region btCancel_Click
        /// <summary>
        /// Button Click event
        /// </summary>        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btCancel_Click(object sender, EventArgs e) => DialogResult = DialogResult.Cancel;
        #endregion

        #region GetSelectedDomain
        /// <summary>
        /// Method that returns the user selected domain from the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetSelectedDomain()
        {
            Tracer.LogEntrace();
            Dictionary<string, string> result = new Dictionary<string, string>();
            // With no selection the dictionary comes back empty, so callers must check Count or
            // the keys before indexing "Domain-Name" or "Server-Name".
            if (lbAvailableDomains.SelectedItem != null)
            {
                ListBoxItemWithTag lbItem = (ListBoxItemWithTag)lbAvailableDomains.SelectedItem;
                result["Domain-Name"] = lbItem.DisplayName;
                // Tag holds the PDC host name stored in ListAvailableDomains, hence the cast to
                // string.
                result["Server-Name"] = (string)lbItem.Tag;
            }
            Tracer.LogExit(result.Count);
            return result;
            #endregion
        }
        #endregion

        
    }
}
