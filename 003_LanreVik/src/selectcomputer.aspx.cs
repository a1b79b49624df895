/*
 * The computer picker that AccountLockout.aspx opens in the master's rwSelectComputer window when
 * the analyzer could not trace a lockout to one machine. The first load lists the domain
 * controllers and computers the analyzer returned (parked in session by AccountLockout) for the
 * account being analysed. OK closes the window with the chosen machine as its argument; the
 * window's OnClientClose passes it on to AccountLockout's RadAjaxManager1_AjaxRequest.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Telerik.Web.UI;
using GalneTro;
using ElreVan.Utilities;

namespace LanreVik
{
    public partial class selectcomputer : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            if (!IsPostBack)
            {
                List<string> machines = Session[Constants.SessionDCOrClientMachineNames] as List<string>;
                if (machines != null)
                {
                    foreach (string machine in machines)
                        rlbComputers.Items.Add(new RadListBoxItem(machine, machine));
                }
                if (rlbComputers.Items.Count > 0)
                    rlbComputers.SelectedIndex = 0;
                lbHeader.Text = string.Format("Select the computer on which to analyse the lockout of {0}:",
                    Session[Constants.SessionLockedAccountUsername]);
            }
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }

        protected void btnOK_Click(object sender, EventArgs e)
        {
            if (Constants.IsDebugEnabled) Tracer.LogEntrace();
            if (rlbComputers.SelectedItem == null)
            {
                lblError.Text = "Select a computer.";
            }
            else
            {
                // The argument of close() is what OnClientClose hands to the page's AJAX request.
                RadAjaxManager1.ResponseScripts.Add("GetRadWindow().close(" + HttpUtility.JavaScriptStringEncode(rlbComputers.SelectedItem.Value, true) + ");");
            }
            if (Constants.IsDebugEnabled) Tracer.LogExit();
        }
    }
}
