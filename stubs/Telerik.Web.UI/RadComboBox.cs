// Stand-in for Telerik's RadComboBox and RadComboBoxItem (Telerik.Web.UI). Written from
// 003_LanreVik's calls: a plain <select>; items added in code are kept in view state; a changed
// selection raises SelectedIndexChanged (AutoPostBack posts on change).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadComboBoxItem : ControlItem
    {
        public RadComboBoxItem() { }

        public RadComboBoxItem(string text) { Text = text; }

        public RadComboBoxItem(string text, string value)
        {
            Text = text;
            Value = value;
        }
    }

    public class RadComboBoxItemCollection : ControlItemCollection<RadComboBoxItem>
    {
        internal RadComboBoxItemCollection(Control owner) : base(owner, false, "i") { }

        public RadComboBoxItem FindItemByText(string text, bool ignoreCase)
        {
            foreach (RadComboBoxItem item in this)
            {
                if (string.Equals(item.Text, text, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                {
                    return item;
                }
            }
            return null;
        }

        public RadComboBoxItem FindItemByText(string text) { return FindItemByText(text, false); }
    }

    public class RadComboBoxSelectedIndexChangedEventArgs : EventArgs
    {
        public RadComboBoxSelectedIndexChangedEventArgs(string text, string oldText, string value, string oldValue)
        {
            Text = text;
            OldText = oldText;
            Value = value;
            OldValue = oldValue;
        }

        public string Text { get; private set; }
        public string OldText { get; private set; }
        public string Value { get; private set; }
        public string OldValue { get; private set; }
    }

    public delegate void RadComboBoxSelectedIndexChangedEventHandler(object sender, RadComboBoxSelectedIndexChangedEventArgs e);

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadComboBox : WebControl, IPostBackDataHandler
    {
        private readonly RadComboBoxItemCollection items;
        private int oldIndex = -1;

        public RadComboBox()
        {
            items = new RadComboBoxItemCollection(this);
        }

        public event RadComboBoxSelectedIndexChangedEventHandler SelectedIndexChanged;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadComboBoxItemCollection Items { get { return items; } }

        public bool AutoPostBack { get; set; }

        /// <summary>-1 until something is chosen; the browser then shows (and posts) the first item.</summary>
        public int SelectedIndex
        {
            get { object o = ViewState["SelectedIndex"]; return o == null ? -1 : (int)o; }
            set { ViewState["SelectedIndex"] = value; }
        }

        public RadComboBoxItem SelectedItem
        {
            get
            {
                int index = SelectedIndex;
                if (index >= 0 && index < items.Count)
                {
                    return items[index];
                }
                return items.Count > 0 ? items[0] : null;
            }
        }

        /// <summary>
        /// SelectedValue is read-only here and gives the selected item's value, or the first item's
        /// when nothing is selected. Telerik's SelectedValue can also be set.
        /// </summary>
        public string SelectedValue
        {
            get { RadComboBoxItem item = SelectedItem; return item == null ? string.Empty : item.Value; }
        }

        /// <summary>
        /// Text is read-only here and gives the selected item's text, or the first item's.
        /// Telerik's Text can be set and holds what the user typed.
        /// </summary>
        public string Text
        {
            get { RadComboBoxItem item = SelectedItem; return item == null ? string.Empty : item.Text; }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Select; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null)
            {
                Page.RegisterRequiresPostBack(this);
                if (AutoPostBack)
                {
                    Page.ClientScript.GetPostBackEventReference(this, string.Empty);
                }
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (AutoPostBack && Page != null)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Onchange, Page.ClientScript.GetPostBackEventReference(this, string.Empty));
            }
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int selected = SelectedIndex;
            for (int i = 0; i < items.Count; i++)
            {
                writer.Write("<option value=\"" + i + "\"" + (i == selected ? " selected=\"selected\"" : string.Empty) + ">"
                    + HttpUtility.HtmlEncode(items[i].Text) + "</option>");
            }
        }

        protected override object SaveViewState()
        {
            List<string> list = new List<string>();
            foreach (RadComboBoxItem item in items)
            {
                list.Add(item.Text);
                list.Add(item.Value);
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
                for (int i = 0; i + 1 < list.Length; i += 2)
                {
                    items.Add(new RadComboBoxItem(list[i], list[i + 1]));
                }
            }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int index;
            if (!int.TryParse(postCollection[postDataKey], out index) || index < 0 || index >= items.Count)
            {
                return false;
            }
            oldIndex = SelectedIndex < 0 ? 0 : SelectedIndex;
            SelectedIndex = index;
            return index != oldIndex;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            RadComboBoxSelectedIndexChangedEventHandler handler = SelectedIndexChanged;
            if (handler != null)
            {
                RadComboBoxItem old = oldIndex >= 0 && oldIndex < items.Count ? items[oldIndex] : null;
                RadComboBoxItem now = SelectedItem;
                handler(this, new RadComboBoxSelectedIndexChangedEventArgs(
                    now == null ? string.Empty : now.Text, old == null ? string.Empty : old.Text,
                    now == null ? string.Empty : now.Value, old == null ? string.Empty : old.Value));
            }
        }
    }
}
