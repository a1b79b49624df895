// Stand-in for Telerik's RadPanelBar and RadPanelItem (Telerik.Web.UI). Written from
// 003_LanreVik's calls: each item is a titled section whose ContentTemplate controls are found
// with Items[i].FindControl; a click on a title shows or hides its section in the browser.
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// This item has no Items collection of its own, so panels cannot nest. Telerik's RadPanelItem
    /// holds child items.
    /// </summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadPanelItem : ControlItem, INamingContainer
    {
        private bool templateDone;

        public RadPanelItem() { }

        public RadPanelItem(string text) { Text = text; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(RadPanelItem))]
        [Browsable(false)]
        public ITemplate ContentTemplate { get; set; }

        /// <summary>
        /// Items start expanded here, while Telerik's RadPanelItem.Expanded defaults to false.
        /// </summary>
        public bool Expanded { get; set; } = true;

        internal void EnsureTemplate()
        {
            if (!templateDone && ContentTemplate != null)
            {
                templateDone = true;
                ContentTemplate.InstantiateIn(this);
            }
        }

        protected override void OnInit(EventArgs e)
        {
            EnsureTemplate();
            base.OnInit(e);
        }

        protected override void CreateChildControls()
        {
            EnsureTemplate();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string contentId = ClientID + "_c";
            writer.Write("<div class=\"rpItem\"><div class=\"rpHeader\" style=\"font-weight:bold;background:#eee;padding:3px;cursor:pointer\""
                + " onclick=\"var c=document.getElementById('" + contentId + "');c.style.display=c.style.display==='none'?'':'none';\">"
                + HttpUtility.HtmlEncode(Text) + "</div>");
            writer.Write("<div id=\"" + contentId + "\" class=\"rpContent\"" + (Expanded ? string.Empty : " style=\"display:none\"") + ">");
            RenderChildren(writer);
            writer.Write("</div></div>");
        }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadPanelBar : WebControl, INamingContainer
    {
        private readonly ControlItemCollection<RadPanelItem> items;

        public RadPanelBar()
        {
            items = new ControlItemCollection<RadPanelItem>(this, true, "i");
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlItemCollection<RadPanelItem> Items { get { return items; } }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }
    }
}
