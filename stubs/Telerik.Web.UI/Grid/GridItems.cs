// Stand-in for Telerik's RadGrid items (Telerik.Web.UI): rows of a table view. Written from
// 003_LanreVik's calls: cells by column UniqueName, Expanded, ItemIndex, ItemIndexHierarchical,
// ItemType, the nested view under a data row, footer and command items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class GridItem : TableRow, INamingContainer, IDataItemContainer
    {
        private readonly Dictionary<string, TableCell> cellsByName = new Dictionary<string, TableCell>(StringComparer.Ordinal);

        internal GridItem(GridTableView ownerTableView, GridItemType itemType, int itemIndex)
        {
            OwnerTableView = ownerTableView;
            ItemType = itemType;
            ItemIndex = itemIndex;
        }

        public GridTableView OwnerTableView { get; private set; }

        public GridItemType ItemType { get; private set; }

        /// <summary>Index of the row on its page (-1 for header, footer and the like).</summary>
        public int ItemIndex { get; private set; }

        /// <summary>"3" for a master row, "3_0" for row 0 of the detail table under master row 3.</summary>
        public string ItemIndexHierarchical
        {
            get
            {
                GridItem parent = OwnerTableView == null ? null : OwnerTableView.ParentItem;
                return parent == null ? ItemIndex.ToString() : parent.ItemIndexHierarchical + "_" + ItemIndex;
            }
        }

        public virtual bool Expanded { get; set; }

        public virtual bool Selected { get; set; }

        public object DataItem { get; set; }

        int IDataItemContainer.DataItemIndex { get { return ItemIndex; } }

        int IDataItemContainer.DisplayIndex { get { return ItemIndex; } }

        internal void RegisterCell(string uniqueName, TableCell cell)
        {
            if (!string.IsNullOrEmpty(uniqueName) && !cellsByName.ContainsKey(uniqueName))
            {
                cellsByName[uniqueName] = cell;
            }
        }

        /// <summary>The cell of the column with this UniqueName, or null.</summary>
        public TableCell this[string columnUniqueName]
        {
            get
            {
                TableCell cell;
                return columnUniqueName != null && cellsByName.TryGetValue(columnUniqueName, out cell) ? cell : null;
            }
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            CommandEventArgs command = args as CommandEventArgs;
            if (command != null && !(args is GridCommandEventArgs))
            {
                RaiseBubbleEvent(this, new GridCommandEventArgs(this, source, command));
                return true;
            }
            return false;
        }
    }

    public class GridDataItem : GridItem
    {
        internal GridDataItem(GridTableView ownerTableView, GridItemType itemType, int itemIndex, string[] row)
            : base(ownerTableView, itemType, itemIndex)
        {
            Row = row;
        }

        /// <summary>The stored field values of this row.</summary>
        internal string[] Row { get; private set; }

        internal CheckBox SelectBox { get; set; }

        internal LinkButton ExpandButton { get; set; }

        public GridNestedViewItem ChildItem { get; internal set; }

        public override bool Selected
        {
            get { return SelectBox != null ? SelectBox.Checked : base.Selected; }
            set
            {
                base.Selected = value;
                if (SelectBox != null)
                {
                    SelectBox.Checked = value;
                }
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (ExpandButton != null)
            {
                ExpandButton.Text = Expanded ? "&#8722;" : "+";
            }
        }
    }

    /// <summary>The row under a data row holding its nested view or detail table; shown while the data row is expanded.</summary>
    public class GridNestedViewItem : GridItem
    {
        internal GridNestedViewItem(GridTableView ownerTableView, GridDataItem parentItem)
            : base(ownerTableView, GridItemType.NestedView, parentItem.ItemIndex)
        {
            ParentItem = parentItem;
        }

        public GridDataItem ParentItem { get; private set; }

        /// <summary>The detail table in this row, when the table view has detail tables.</summary>
        public GridTableView DetailTableView { get; internal set; }

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            if (ParentItem.Expanded)
            {
                base.Render(writer);
            }
        }
    }

    public class GridHeaderItem : GridItem
    {
        internal GridHeaderItem(GridTableView ownerTableView) : base(ownerTableView, GridItemType.Header, -1) { }
    }

    public class GridFooterItem : GridItem
    {
        internal GridFooterItem(GridTableView ownerTableView) : base(ownerTableView, GridItemType.Footer, -1) { }
    }

    public class GridCommandItem : GridItem
    {
        internal GridCommandItem(GridTableView ownerTableView) : base(ownerTableView, GridItemType.CommandItem, -1) { }
    }

    public class GridPagerItem : GridItem
    {
        internal GridPagerItem(GridTableView ownerTableView) : base(ownerTableView, GridItemType.Pager, -1) { }
    }

    public class GridNoRecordsItem : GridItem
    {
        internal GridNoRecordsItem(GridTableView ownerTableView) : base(ownerTableView, GridItemType.NoRecordsItem, -1) { }
    }

    /// <summary>The data rows of a table view, in page order.</summary>
    public class GridDataItemCollection : IEnumerable<GridDataItem>, IEnumerable
    {
        private readonly List<GridDataItem> items;

        internal GridDataItemCollection(List<GridDataItem> items) { this.items = items; }

        public GridDataItem this[int index] { get { return items[index]; } }

        public int Count { get { return items.Count; } }

        public IEnumerator<GridDataItem> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}
