// Stand-in for Telerik's RadListBox and RadListBoxItem (Telerik.Web.UI). Written from
// 003_LanreVik's calls: a plain <select> (multiple when SelectionMode is Multiple) whose items
// are kept in view state and whose selection comes back with each postback.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadListBoxItem : ControlItem
    {
        public RadListBoxItem() { }

        public RadListBoxItem(string text) { Text = text; }

        public RadListBoxItem(string text, string value)
        {
            Text = text;
            Value = value;
        }

        public string ImageUrl
        {
            get { return (string)ViewState["ImageUrl"] ?? string.Empty; }
            set { ViewState["ImageUrl"] = value; }
        }

        public bool Selected { get; set; }
    }

    public class RadListBoxItemCollection : ControlItemCollection<RadListBoxItem>
    {
        internal RadListBoxItemCollection(Control owner) : base(owner, false, "i") { }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadListBox : WebControl, IPostBackDataHandler
    {
        private readonly RadListBoxItemCollection items;

        public RadListBox()
        {
            items = new RadListBoxItemCollection(this);
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadListBoxItemCollection Items { get { return items; } }

        public ListSelectionMode SelectionMode { get; set; }

        public bool AutoPostBack { get; set; }

        /// <summary>Visible rows of the select (default 8).</summary>
        public int Rows { get; set; } = 8;

        public int SelectedIndex
        {
            get
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].Selected)
                    {
                        return i;
                    }
                }
                return -1;
            }
            set
            {
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].Selected = i == value;
                }
            }
        }

        public RadListBoxItem SelectedItem
        {
            get { int i = SelectedIndex; return i < 0 ? null : items[i]; }
        }

        public int[] GetSelectedIndices()
        {
            List<int> list = new List<int>();
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Selected)
                {
                    list.Add(i);
                }
            }
            return list.ToArray();
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Select; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null)
            {
                Page.RegisterRequiresPostBack(this);
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Size, Rows.ToString());
            if (SelectionMode == ListSelectionMode.Multiple)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Multiple, "multiple");
            }
            if (AutoPostBack && Page != null)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Onchange, Page.ClientScript.GetPostBackEventReference(this, string.Empty));
            }
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            for (int i = 0; i < items.Count; i++)
            {
                writer.Write("<option value=\"" + i + "\"" + (items[i].Selected ? " selected=\"selected\"" : string.Empty) + ">"
                    + HttpUtility.HtmlEncode(items[i].Text) + "</option>");
            }
        }

        protected override object SaveViewState()
        {
            List<string> list = new List<string>();
            foreach (RadListBoxItem item in items)
            {
                list.Add(item.Text);
                list.Add(item.Value);
                list.Add(item.ImageUrl);
            }
            return new Pair(base.SaveViewState(), list.ToArray());
        }

        protected override void LoadViewState(object savedState)
        {
            Pair pair = savedState as Pair;
            if (pair == null)
            {
                base.LoadViewState(savedState);
                return;
            }
            base.LoadViewState(pair.First);
            string[] list = pair.Second as string[];
            if (list != null)
            {
                items.Clear();
                for (int i = 0; i + 2 < list.Length; i += 3)
                {
                    RadListBoxItem item = new RadListBoxItem(list[i], list[i + 1]);
                    item.ImageUrl = list[i + 2];
                    items.Add(item);
                }
            }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // An unselected select posts nothing, so every postback resets the selection.
            string[] values = postCollection.GetValues(postDataKey) ?? new string[0];
            HashSet<int> chosen = new HashSet<int>();
            foreach (string v in values)
            {
                int index;
                if (int.TryParse(v, out index))
                {
                    chosen.Add(index);
                }
            }
            for (int i = 0; i < items.Count; i++)
            {
                items[i].Selected = chosen.Contains(i);
            }
            return false;
        }

        /// <summary>
        /// No SelectedIndexChanged event exists here, and LoadPostData always reports no change.
        /// Telerik's RadListBox raises SelectedIndexChanged when its selection changes on postback.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }
    }
}
