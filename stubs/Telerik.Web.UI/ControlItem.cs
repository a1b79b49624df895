// Stand-in for Telerik's ControlItem (Telerik.Web.UI) and its item collections: the base of the
// toolbar, combo, list box, tab, panel and tree items. Written from 003_LanreVik's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>An item with a text and a value; items that carry templates are naming containers.</summary>
    public class ControlItem : WebControl
    {
        public virtual string Text
        {
            get { return (string)ViewState["Text"] ?? string.Empty; }
            set { ViewState["Text"] = value; }
        }

        public virtual string Value
        {
            get { return (string)ViewState["Value"] ?? string.Empty; }
            set { ViewState["Value"] = value; }
        }

        /// <summary>The control whose Items hold this item (set when added).</summary>
        internal Control Owner { get; set; }
    }

    /// <summary>
    /// List of items for a control. When <c>inTree</c> is set the items are also child controls of
    /// the owner (so templates inside them take part in the page life cycle); otherwise the owner
    /// keeps them in its view state itself.
    /// </summary>
    public class ControlItemCollection<T> : IList, IEnumerable<T> where T : ControlItem
    {
        private readonly List<T> items = new List<T>();
        private readonly Control owner;
        private readonly bool inTree;
        private readonly string idPrefix;

        internal ControlItemCollection(Control owner, bool inTree, string idPrefix)
        {
            this.owner = owner;
            this.inTree = inTree;
            this.idPrefix = idPrefix;
        }

        public T this[int index] { get { return items[index]; } }

        public int Count { get { return items.Count; } }

        public void Add(T item)
        {
            item.Owner = owner;
            items.Add(item);
            if (inTree)
            {
                if (string.IsNullOrEmpty(item.ID))
                {
                    item.ID = idPrefix + (items.Count - 1);
                }
                owner.Controls.Add(item);
            }
        }

        public void Remove(T item)
        {
            items.Remove(item);
            if (inTree)
            {
                owner.Controls.Remove(item);
            }
        }

        public void Clear()
        {
            foreach (T item in items.ToArray())
            {
                Remove(item);
            }
        }

        public int IndexOf(T item) { return items.IndexOf(item); }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }

        // Non-generic IList, for the page parser.
        int IList.Add(object value) { Add((T)value); return items.Count - 1; }
        bool IList.Contains(object value) { return items.Contains(value as T); }
        int IList.IndexOf(object value) { return items.IndexOf(value as T); }
        void IList.Insert(int index, object value) { throw new NotSupportedException(); }
        void IList.Remove(object value) { Remove((T)value); }
        void IList.RemoveAt(int index) { Remove(items[index]); }
        void IList.Clear() { Clear(); }
        bool IList.IsFixedSize { get { return false; } }
        bool IList.IsReadOnly { get { return false; } }
        object IList.this[int index] { get { return items[index]; } set { throw new NotSupportedException(); } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return items; } }
    }
}
