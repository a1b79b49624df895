// Stand-in for Telerik's RadGrid columns (Telerik.Web.UI): bound, template, button and
// client-select columns declared in markup, plus the expand column the grid adds for nested
// views and detail tables. Written from what 003_LanreVik's pages use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public abstract class GridColumn
    {
        private string uniqueName;

        public string UniqueName
        {
            get { return string.IsNullOrEmpty(uniqueName) ? DefaultUniqueName : uniqueName; }
            set { uniqueName = value; }
        }

        public string HeaderText { get; set; }

        public bool Visible { get; set; } = true;

        public string SortExpression { get; set; }

        internal virtual string DefaultUniqueName { get { return string.Empty; } }

        /// <summary>The field the cell shows, when it shows one.</summary>
        internal virtual string DataFieldName { get { return null; } }

        internal virtual bool IsDataColumn { get { return false; } }

        internal virtual string HeaderDisplayText { get { return HeaderText ?? string.Empty; } }

        internal abstract void InitializeCell(TableCell cell, int columnIndex, GridItem item, GridTableView view, string[] row);
    }

    public class GridBoundColumn : GridColumn
    {
        public string DataField { get; set; }

        /// <summary>Cell text is HTML-encoded (default true).</summary>
        public bool HtmlEncode { get; set; } = true;

        internal override string DefaultUniqueName { get { return DataField ?? string.Empty; } }

        internal override string DataFieldName { get { return DataField; } }

        internal override bool IsDataColumn { get { return true; } }

        internal override string HeaderDisplayText { get { return HeaderText ?? DataField ?? string.Empty; } }

        internal override void InitializeCell(TableCell cell, int columnIndex, GridItem item, GridTableView view, string[] row)
        {
            // The raw field text is shown, since this stub has no DataFormatString, which
            // RadGrid's bound column applies to the value.
            string value = view.GetFieldValue(row, DataField);
            cell.Text = HtmlEncode ? HttpUtility.HtmlEncode(value) : value;
        }
    }

    public class GridTemplateColumn : GridColumn
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(GridItem))]
        [Browsable(false)]
        public ITemplate ItemTemplate { get; set; }

        public string DataField { get; set; }

        internal override string DataFieldName { get { return DataField; } }

        /// <summary>
        /// Only ItemTemplate is used here; RadGrid's template column also takes header, footer and
        /// edit item templates, none of which exist in this stub.
        /// </summary>
        internal override void InitializeCell(TableCell cell, int columnIndex, GridItem item, GridTableView view, string[] row)
        {
            if (ItemTemplate != null)
            {
                ItemTemplate.InstantiateIn(cell);
            }
        }
    }

    /// <summary>A button in each row; a click raises ItemCommand with CommandName (and CommandArgument).</summary>
    public class GridButtonColumn : GridColumn
    {
        public string CommandName { get; set; }

        public string CommandArgument { get; set; }

        public string Text { get; set; }

        internal override string DefaultUniqueName { get { return CommandName ?? string.Empty; } }

        internal override void InitializeCell(TableCell cell, int columnIndex, GridItem item, GridTableView view, string[] row)
        {
            // This is always a LinkButton, as the stub has no ButtonType; RadGrid's button column
            // can also render a push button or an image button.
            LinkButton button = new LinkButton();
            button.ID = "b" + columnIndex;
            button.Text = Text ?? CommandName;
            button.CommandName = CommandName;
            button.CommandArgument = CommandArgument;
            button.CausesValidation = false;
            cell.Controls.Add(button);
        }
    }

    /// <summary>A check box in each row; checked rows are the grid's SelectedItems.</summary>
    public class GridClientSelectColumn : GridColumn
    {
        internal override string DefaultUniqueName { get { return "ClientSelectColumn"; } }

        internal override void InitializeCell(TableCell cell, int columnIndex, GridItem item, GridTableView view, string[] row)
        {
            CheckBox box = new CheckBox();
            box.ID = "sel";
            cell.Controls.Add(box);
            ((GridDataItem)item).SelectBox = box;
        }
    }

    /// <summary>Added by the grid when rows have a nested view or detail tables.</summary>
    internal sealed class GridExpandColumn : GridColumn
    {
        internal override string DefaultUniqueName { get { return "ExpandColumn"; } }

        internal override void InitializeCell(TableCell cell, int columnIndex, GridItem item, GridTableView view, string[] row)
        {
            LinkButton button = new LinkButton();
            button.ID = "exp";
            button.CommandName = RadGrid.ExpandCollapseCommandName;
            button.CausesValidation = false;
            button.Text = "+";
            cell.Controls.Add(button);
            ((GridDataItem)item).ExpandButton = button;
        }
    }

    public class GridColumnCollection : IList, IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> columns = new List<GridColumn>();

        public GridColumn this[int index] { get { return columns[index]; } }

        public int Count { get { return columns.Count; } }

        public void Add(GridColumn column) { columns.Add(column); }

        public IEnumerator<GridColumn> GetEnumerator() { return columns.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return columns.GetEnumerator(); }

        int IList.Add(object value) { columns.Add((GridColumn)value); return columns.Count - 1; }
        bool IList.Contains(object value) { return columns.Contains(value as GridColumn); }
        int IList.IndexOf(object value) { return columns.IndexOf(value as GridColumn); }
        void IList.Insert(int index, object value) { columns.Insert(index, (GridColumn)value); }
        void IList.Remove(object value) { columns.Remove(value as GridColumn); }
        void IList.RemoveAt(int index) { columns.RemoveAt(index); }
        void IList.Clear() { columns.Clear(); }
        bool IList.IsFixedSize { get { return false; } }
        bool IList.IsReadOnly { get { return false; } }
        object IList.this[int index] { get { return columns[index]; } set { columns[index] = (GridColumn)value; } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)columns).CopyTo(array, index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return columns; } }
    }
}
