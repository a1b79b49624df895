// Stand-in for Telerik's RadAjaxManager, AjaxSetting, AjaxUpdatedControl and RadAjaxLoadingPanel
// (Telerik.Web.UI). Written from 003_LanreVik's calls. There is no partial rendering here: an
// "AJAX request" is an ordinary postback to the manager, which raises AjaxRequest with its
// argument; response scripts run when the returned page has loaded.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class AjaxRequestEventArgs : EventArgs
    {
        public AjaxRequestEventArgs(string argument) { Argument = argument ?? string.Empty; }

        public string Argument { get; private set; }
    }

    public delegate void AjaxRequestEventHandler(object sender, AjaxRequestEventArgs e);

    /// <summary>
    /// Posts back to itself from script: the element rendered with the manager's ClientID carries
    /// <c>ajaxRequest(argument)</c>, and <c>window.RadAjaxManager_ajaxRequest(argument)</c> calls the
    /// page's (only) manager.
    /// </summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadAjaxManager : Control, IPostBackEventHandler
    {
        private readonly AjaxSettingsCollection ajaxSettings = new AjaxSettingsCollection();
        private readonly StringCollection responseScripts = new StringCollection();

        public event AjaxRequestEventHandler AjaxRequest;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AjaxSettingsCollection AjaxSettings { get { return ajaxSettings; } }

        /// <summary>Scripts run in the browser once the response has loaded.</summary>
        public StringCollection ResponseScripts { get { return responseScripts; } }

        public void Alert(string message)
        {
            responseScripts.Add("alert(" + HttpUtility.JavaScriptStringEncode(message ?? string.Empty, true) + ");");
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            AjaxRequestEventHandler handler = AjaxRequest;
            if (handler != null)
            {
                handler(this, new AjaxRequestEventArgs(eventArgument));
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null)
            {
                // Makes sure __doPostBack is on the page.
                Page.ClientScript.GetPostBackEventReference(this, string.Empty);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string call = Page != null
                ? Page.ClientScript.GetPostBackEventReference(this, "__ARG__").Replace("'__ARG__'", "a")
                : string.Empty;
            writer.Write("<span id=\"" + ClientID + "\" style=\"display:none\"></span>");
            StringBuilder script = new StringBuilder();
            script.Append("<script type=\"text/javascript\">(function(){");
            script.Append("var f=function(a){a=(a==null)?'':String(a);" + call + ";};");
            script.Append("var el=document.getElementById(" + HttpUtility.JavaScriptStringEncode(ClientID, true) + ");");
            script.Append("if(el){el.ajaxRequest=f;}window.RadAjaxManager_ajaxRequest=f;");
            if (responseScripts.Count > 0)
            {
                script.Append("var run=function(){");
                foreach (string s in responseScripts)
                {
                    script.Append("try{").Append(s).Append("}catch(ex){if(window.console)console.log(ex);}");
                }
                script.Append("};if(document.readyState==='complete'){run();}else{window.addEventListener('load',run);}");
            }
            script.Append("})();</script>");
            writer.Write(script.ToString());
        }
    }

    /// <summary>Which control's requests update which controls (kept; every request updates the whole page here).</summary>
    public class AjaxSetting
    {
        private readonly AjaxUpdatedControlsCollection updatedControls = new AjaxUpdatedControlsCollection();

        public AjaxSetting() { }

        public string AjaxControlID { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AjaxUpdatedControlsCollection UpdatedControls { get { return updatedControls; } }
    }

    public class AjaxUpdatedControl
    {
        public AjaxUpdatedControl() { }

        public string ControlID { get; set; }
    }

    public class AjaxSettingsCollection : List<AjaxSetting>
    {
        public void AddAjaxSetting(Control ajaxifiedControl, Control updatedControl)
        {
            AjaxSetting setting = new AjaxSetting();
            setting.AjaxControlID = ajaxifiedControl == null ? null : ajaxifiedControl.ID;
            AjaxUpdatedControl updated = new AjaxUpdatedControl();
            updated.ControlID = updatedControl == null ? null : updatedControl.ID;
            setting.UpdatedControls.Add(updated);
            Add(setting);
        }
    }

    public class AjaxUpdatedControlsCollection : List<AjaxUpdatedControl>
    {
    }

    /// <summary>Shown while a partial update runs; every request is a full postback here, so it renders nothing.</summary>
    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadAjaxLoadingPanel : WebControl
    {
        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}
