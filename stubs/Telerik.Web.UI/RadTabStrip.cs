// Stand-ins for Telerik's RadTabStrip, RadTab, RadMultiPage and RadPageView (Telerik.Web.UI).
// Written from 003_LanreVik's calls: tabs render as links (NavigateUrl, or a postback that
// selects the tab).
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadTab : ControlItem
    {
        private bool selectedBeforeAdded;

        public RadTab() { }

        public RadTab(string text) { Text = text; }

        public string NavigateUrl { get; set; }

        public bool Selected
        {
            get
            {
                RadTabStrip strip = Owner as RadTabStrip;
                return strip == null ? selectedBeforeAdded : strip.SelectedTab == this;
            }
            set
            {
                RadTabStrip strip = Owner as RadTabStrip;
                if (strip == null)
                {
                    selectedBeforeAdded = value;
                }
                else if (value)
                {
                    strip.SelectedIndex = strip.Tabs.IndexOf(this);
                }
                else if (strip.SelectedTab == this)
                {
                    strip.SelectedIndex = -1;
                }
            }
        }

        internal bool SelectedBeforeAdded { get { return selectedBeforeAdded; } }

        protected override void Render(HtmlTextWriter writer)
        {
            // The tab strip renders its tabs.
        }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadTabStrip : WebControl, INamingContainer, IPostBackEventHandler
    {
        private readonly ControlItemCollection<RadTab> tabs;

        public RadTabStrip()
        {
            tabs = new ControlItemCollection<RadTab>(this, true, "t");
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlItemCollection<RadTab> Tabs { get { return tabs; } }

        public int SelectedIndex
        {
            get
            {
                object o = ViewState["SelectedIndex"];
                if (o != null)
                {
                    return (int)o;
                }
                for (int i = 0; i < tabs.Count; i++)
                {
                    if (tabs[i].SelectedBeforeAdded)
                    {
                        return i;
                    }
                }
                return -1;
            }
            set { ViewState["SelectedIndex"] = value; }
        }

        public RadTab SelectedTab
        {
            get { int i = SelectedIndex; return i >= 0 && i < tabs.Count ? tabs[i] : null; }
        }

        public RadTab FindTabByText(string text)
        {
            foreach (RadTab tab in tabs)
            {
                if (tab.Text == text)
                {
                    return tab;
                }
            }
            return null;
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<ul class=\"rtsUL\" style=\"list-style:none;margin:0;padding:0;display:flex;gap:2px\">");
            RadTab selected = SelectedTab;
            for (int i = 0; i < tabs.Count; i++)
            {
                RadTab tab = tabs[i];
                if (!tab.Visible)
                {
                    continue;
                }
                string href = !string.IsNullOrEmpty(tab.NavigateUrl)
                    ? ResolveClientUrl(tab.NavigateUrl)
                    : (Page != null ? Page.ClientScript.GetPostBackClientHyperlink(this, i.ToString()) : "#");
                bool isSelected = tab == selected;
                writer.Write("<li class=\"rtsLI" + (isSelected ? " rtsSelected" : string.Empty) + "\" style=\"padding:2px 8px;border:1px solid #aaa;"
                    + (isSelected ? "background:#ddd;font-weight:bold" : string.Empty) + "\"><a href=\"" + HttpUtility.HtmlAttributeEncode(href) + "\">"
                    + HttpUtility.HtmlEncode(tab.Text) + "</a></li>");
            }
            writer.Write("</ul>");
        }

        /// <summary>
        /// Choosing a tab here posts the whole page back and only sets SelectedIndex; no
        /// RadMultiPage is switched, whereas Telerik's tab strip, given a MultiPageID, selects the
        /// matching page view in the browser without a postback.
        /// </summary>
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            int index;
            if (int.TryParse(eventArgument, out index) && index >= 0 && index < tabs.Count)
            {
                SelectedIndex = index;
            }
        }
    }

    /// <summary>Shows only its selected page view.</summary>
    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadMultiPage : WebControl
    {
        public int SelectedIndex
        {
            get { object o = ViewState["SelectedIndex"]; return o == null ? 0 : (int)o; }
            set { ViewState["SelectedIndex"] = value; }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int index = 0;
            foreach (Control c in Controls)
            {
                if (c is RadPageView)
                {
                    if (index == SelectedIndex)
                    {
                        c.RenderControl(writer);
                    }
                    index++;
                }
                else
                {
                    c.RenderControl(writer);
                }
            }
        }
    }

    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadPageView : WebControl
    {
        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }
    }
}
