// Stand-in for Telerik's RadToolBar, RadToolBarItem and RadToolBarButton (Telerik.Web.UI).
// Written from 003_LanreVik's calls: buttons post back and raise ButtonClick; items may carry an
// ItemTemplate whose controls (date pickers, combos, labels) are found with Items[i].FindControl.
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadToolBarEventArgs : EventArgs
    {
        public RadToolBarEventArgs(RadToolBarItem item) { Item = item; }

        public RadToolBarItem Item { get; private set; }
    }

    public delegate void RadToolBarEventHandler(object sender, RadToolBarEventArgs e);

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadToolBarItem : ControlItem, INamingContainer
    {
        private bool templateDone;

        public RadToolBarItem() { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(RadToolBarItem))]
        [Browsable(false)]
        public ITemplate ItemTemplate { get; set; }

        public bool IsSeparator { get; set; }

        internal void EnsureTemplate()
        {
            if (!templateDone && ItemTemplate != null)
            {
                templateDone = true;
                ItemTemplate.InstantiateIn(this);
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
            // The toolbar renders its items itself.
        }

        internal void RenderItem(HtmlTextWriter writer, RadToolBar bar, int index)
        {
            if (IsSeparator)
            {
                writer.Write("<span class=\"rtbSeparator\"> | </span>");
                return;
            }

            if (ItemTemplate != null)
            {
                writer.Write("<span class=\"rtbTemplate\">");
                RenderChildren(writer);
                writer.Write("</span>");
                return;
            }

            // Each button is a plain submit button named after the toolbar, so a click submits the
            // form at once; Telerik's toolbar first raises client-side events such as
            // OnClientButtonClicking, which this stub does not offer.
            writer.Write("<button type=\"submit\" class=\"rtbButton\" name=\"" + HttpUtility.HtmlAttributeEncode(bar.UniqueID)
                + "\" value=\"" + index + "\"");
            if (!Enabled || !bar.Enabled)
            {
                writer.Write(" disabled=\"disabled\"");
            }
            if (!string.IsNullOrEmpty(ToolTip))
            {
                writer.Write(" title=\"" + HttpUtility.HtmlAttributeEncode(ToolTip) + "\"");
            }
            writer.Write(">" + HttpUtility.HtmlEncode(Text) + "</button>");
        }
    }

    public class RadToolBarButton : RadToolBarItem
    {
        public RadToolBarButton() { }

        public RadToolBarButton(string text) { Text = text; }
    }

    /// <summary>Items render side by side; a click on a button posts its index back.</summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadToolBar : WebControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler
    {
        private readonly ControlItemCollection<RadToolBarItem> items;
        private int clickedIndex = -1;

        public RadToolBar()
        {
            items = new ControlItemCollection<RadToolBarItem>(this, true, "i");
        }

        public event RadToolBarEventHandler ButtonClick;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlItemCollection<RadToolBarItem> Items { get { return items; } }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Visible)
                {
                    items[i].RenderItem(writer, this, i);
                    writer.Write(" ");
                }
            }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int index;
            if (int.TryParse(postCollection[postDataKey], out index) && index >= 0 && index < items.Count)
            {
                clickedIndex = index;
                return true;
            }
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            OnButtonClick(clickedIndex);
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            int index;
            if (int.TryParse(eventArgument, out index) && index >= 0 && index < items.Count)
            {
                OnButtonClick(index);
            }
        }

        private void OnButtonClick(int index)
        {
            RadToolBarEventHandler handler = ButtonClick;
            if (handler != null && index >= 0)
            {
                handler(this, new RadToolBarEventArgs(items[index]));
            }
        }
    }
}
