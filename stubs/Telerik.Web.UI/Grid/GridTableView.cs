// Stand-in for Telerik's GridTableView (Telerik.Web.UI): the table of a RadGrid (its
// MasterTableView, and the detail tables under expanded rows). Written from 003_LanreVik's
// calls. Binding turns the data source (DataTable, DataView, DataSet, list of objects) into rows
// of strings, kept in view state so that the rows, their cells and their template controls are
// rebuilt on postback before events are raised; Rebind asks the grid's NeedDataSource again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class GridTableView : WebControl, INamingContainer
    {
        private readonly GridColumnCollection columns = new GridColumnCollection();
        private readonly List<GridTableView> detailTables = new List<GridTableView>();
        private readonly GridCommandItemSettings commandItemSettings = new GridCommandItemSettings();
        private readonly GridRelationFields parentTableRelation = new GridRelationFields();
        private readonly List<GridItem> allItems = new List<GridItem>();
        private readonly List<GridDataItem> dataItems = new List<GridDataItem>();
        private readonly HashSet<int> expandedIndexes = new HashSet<int>();
        private readonly GridPagingManager pagingManager;
        private readonly GridSortExpressionCollection sortExpressions;
        private RadGrid ownerGrid;
        private string[] fields;
        private List<string[]> rows;
        private List<object> records;
        private int currentPageIndex;
        private string sortExpressionText;

        public GridTableView()
        {
            pagingManager = new GridPagingManager(this);
            sortExpressions = new GridSortExpressionCollection(this);
            // AutoGenerateColumns starts true and NoMasterRecordsText starts as "No records to
            // display.", the same defaults as Telerik's table view.
            AutoGenerateColumns = true;
            NoMasterRecordsText = "No records to display.";
        }

        internal GridTableView(RadGrid owner) : this()
        {
            ownerGrid = owner;
        }

        // ---- members used by the pages ----------------------------------------------------

        public object DataSource { get; set; }

        public bool AutoGenerateColumns { get; set; }

        public bool EnableColumnsViewState { get; set; }

        public bool OverrideDataSourceControlSorting { get; set; }

        public string NoMasterRecordsText { get; set; }

        public bool ShowFooter { get; set; }

        public string Name { get; set; }

        public GridCommandItemDisplay CommandItemDisplay { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridCommandItemSettings CommandItemSettings { get { return commandItemSettings; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(GridCommandItem))]
        [Browsable(false)]
        public ITemplate CommandItemTemplate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(GridNestedViewItem))]
        [Browsable(false)]
        public ITemplate NestedViewTemplate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridColumnCollection Columns { get { return columns; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<GridTableView> DetailTables { get { return detailTables; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridRelationFields ParentTableRelation { get { return parentTableRelation; } }

        public GridPagingManager PagingManager { get { return pagingManager; } }

        public GridSortExpressionCollection SortExpressions { get { return sortExpressions; } }

        public int CurrentPageIndex
        {
            get { return currentPageIndex; }
            set { currentPageIndex = value < 0 ? 0 : value; }
        }

        public GridDataItemCollection Items { get { return new GridDataItemCollection(dataItems); } }

        public GridItem[] GetItems(GridItemType itemType)
        {
            return allItems.FindAll(i => i.ItemType == itemType).ToArray();
        }

        public RadGrid OwnerGrid { get { return ownerGrid; } }

        /// <summary>The master row this detail table sits under (null for the master table).</summary>
        public GridDataItem ParentItem { get; private set; }

        public void Rebind()
        {
            if (ParentItem == null)
            {
                ownerGrid.Rebind();
            }
            else
            {
                ownerGrid.BindDetailTable(this);
            }
        }

        public void ExportToExcel() { GridExport.Export(this, ExportType.Excel); }

        public void ExportToCSV() { GridExport.Export(this, ExportType.Csv); }

        public void ExportToWord() { GridExport.Export(this, ExportType.Word); }

        public void ExportToPdf() { GridExport.Export(this, ExportType.Pdf); }

        // ---- state ----------------------------------------------------------------------

        internal bool HasRows { get { return rows != null; } }

        internal string[] Fields { get { return fields ?? new string[0]; } }

        internal List<string[]> Rows { get { return rows ?? new List<string[]>(); } }

        internal string SortExpressionText
        {
            get { return sortExpressionText; }
            set { sortExpressionText = value; }
        }

        internal int EffectivePageSize
        {
            // Detail tables (ParentItem set) never page here, and the master table uses the grid's
            // AllowPaging and PageSize. In Telerik, each GridTableView has its own AllowPaging and
            // PageSize, so a detail table can page too.
            get { return ownerGrid == null || ParentItem != null || !ownerGrid.AllowPaging ? int.MaxValue : Math.Max(1, ownerGrid.PageSize); }
        }

        internal int PageCount
        {
            get
            {
                int size = EffectivePageSize;
                int count = Rows.Count;
                return size == int.MaxValue ? 1 : Math.Max(1, (count + size - 1) / size);
            }
        }

        internal string GetFieldValue(string[] row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field) || fields == null)
            {
                return string.Empty;
            }
            int index = Array.IndexOf(fields, field);
            if (index < 0)
            {
                index = Array.FindIndex(fields, f => string.Equals(f, field, StringComparison.OrdinalIgnoreCase));
            }
            return index >= 0 && index < row.Length ? row[index] : string.Empty;
        }

        internal bool HasNestedContent { get { return NestedViewTemplate != null || detailTables.Count > 0; } }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Table; } }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page != null)
            {
                Page.RegisterRequiresControlState(this);
            }
        }

        protected override object SaveControlState()
        {
            return new Pair(currentPageIndex, sortExpressionText);
        }

        protected override void LoadControlState(object savedState)
        {
            Pair pair = savedState as Pair;
            if (pair != null)
            {
                currentPageIndex = (int)pair.First;
                sortExpressionText = (string)pair.Second;
            }
        }

        protected override object SaveViewState()
        {
            object baseState = base.SaveViewState();
            if (rows == null)
            {
                return baseState;
            }
            List<int> expanded = new List<int>();
            foreach (GridDataItem item in dataItems)
            {
                if (item.Expanded)
                {
                    expanded.Add(item.ItemIndex);
                }
            }
            return new object[] { baseState, fields, rows.ToArray(), expanded.ToArray() };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] state = savedState as object[];
            if (state == null || state.Length != 4)
            {
                base.LoadViewState(savedState);
                return;
            }
            base.LoadViewState(state[0]);
            fields = (string[])state[1];
            rows = new List<string[]>((string[][])state[2]);
            records = null;
            expandedIndexes.Clear();
            foreach (int i in (int[])state[3])
            {
                expandedIndexes.Add(i);
            }
            CreateItems(false);
        }

        // ---- binding --------------------------------------------------------------------

        internal void SetParent(RadGrid grid, GridDataItem parentItem)
        {
            ownerGrid = grid;
            ParentItem = parentItem;
        }

        /// <summary>A copy of this detail-table definition for the row under one master row.</summary>
        internal GridTableView CloneForItem(RadGrid grid, GridDataItem parentItem)
        {
            GridTableView copy = new GridTableView();
            copy.SetParent(grid, parentItem);
            copy.AutoGenerateColumns = AutoGenerateColumns;
            copy.NoMasterRecordsText = NoMasterRecordsText;
            copy.ShowFooter = ShowFooter;
            copy.Name = Name;
            copy.Width = Width;
            copy.NestedViewTemplate = NestedViewTemplate;
            copy.parentTableRelation.MasterKeyField = parentTableRelation.MasterKeyField;
            copy.parentTableRelation.DetailKeyField = parentTableRelation.DetailKeyField;
            foreach (GridColumn column in columns)
            {
                copy.columns.Add(column);
            }
            copy.detailTables.AddRange(detailTables);
            return copy;
        }

        /// <summary>
        /// Takes the rows from a data source (only those whose filterField equals filterValue, when
        /// given) and builds the items, raising ItemCreated and ItemDataBound.
        /// </summary>
        internal void BindData(object source, bool keepExpanded, string filterField = null, string filterValue = null)
        {
            ReadSource(source);
            if (!string.IsNullOrEmpty(filterField))
            {
                FilterRows(filterField, filterValue);
            }
            if (!keepExpanded)
            {
                expandedIndexes.Clear();
            }
            SortRows();
            if (currentPageIndex >= PageCount)
            {
                currentPageIndex = PageCount - 1;
            }
            CreateItems(true);
            records = null;
        }

        private void FilterRows(string field, string value)
        {
            List<string[]> kept = new List<string[]>();
            List<object> keptRecords = new List<object>();
            for (int i = 0; i < rows.Count; i++)
            {
                if (GetFieldValue(rows[i], field) == value)
                {
                    kept.Add(rows[i]);
                    keptRecords.Add(records[i]);
                }
            }
            rows = kept;
            records = keptRecords;
        }

        private void ReadSource(object source)
        {
            List<string> names = new List<string>();
            List<object> recs = new List<object>();
            PropertyDescriptorCollection props = null;

            if (source is DataSet)
            {
                DataSet set = (DataSet)source;
                source = set.Tables.Count > 0 ? set.Tables[0] : null;
            }
            if (source is DataTable)
            {
                source = ((DataTable)source).DefaultView;
            }
            if (source is IListSource)
            {
                source = ((IListSource)source).GetList();
            }
            if (source is DataView)
            {
                foreach (DataColumn column in ((DataView)source).Table.Columns)
                {
                    names.Add(column.ColumnName);
                }
            }
            else if (source is ITypedList)
            {
                props = ((ITypedList)source).GetItemProperties(null);
            }

            IEnumerable enumerable = source as IEnumerable;
            if (enumerable != null && !(source is string))
            {
                foreach (object record in enumerable)
                {
                    recs.Add(record);
                }
            }

            if (!(source is DataView))
            {
                if (props == null && recs.Count > 0 && !(recs[0] is string) && !recs[0].GetType().IsPrimitive)
                {
                    props = TypeDescriptor.GetProperties(recs[0]);
                }
                if (props != null)
                {
                    foreach (PropertyDescriptor p in props)
                    {
                        names.Add(p.Name);
                    }
                }
                else if (recs.Count > 0)
                {
                    names.Add("Item");
                }
            }

            // Declared bound columns may name fields a source without rows does not list.
            foreach (GridColumn column in columns)
            {
                string f = column.DataFieldName;
                if (!string.IsNullOrEmpty(f) && !names.Contains(f) && recs.Count == 0)
                {
                    names.Add(f);
                }
            }

            fields = names.ToArray();
            rows = new List<string[]>();
            foreach (object record in recs)
            {
                string[] row = new string[fields.Length];
                for (int i = 0; i < fields.Length; i++)
                {
                    object value;
                    DataRowView rowView = record as DataRowView;
                    if (rowView != null)
                    {
                        value = rowView.Row.Table.Columns.Contains(fields[i]) ? rowView[fields[i]] : null;
                    }
                    else if (props != null)
                    {
                        PropertyDescriptor p = props.Find(fields[i], false);
                        value = p == null ? null : p.GetValue(record);
                    }
                    else
                    {
                        value = record;
                    }
                    row[i] = value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
                }
                rows.Add(row);
            }
            records = recs;
        }

        private void SortRows()
        {
            if (string.IsNullOrEmpty(sortExpressionText) || rows == null)
            {
                return;
            }
            string[] parts = sortExpressionText.Split(' ');
            string field = parts[0];
            bool descending = parts.Length > 1 && parts[1] == "DESC";
            int index = Array.IndexOf(Fields, field);
            if (index < 0)
            {
                return;
            }
            List<KeyValuePair<string[], object>> pairs = new List<KeyValuePair<string[], object>>();
            for (int i = 0; i < rows.Count; i++)
            {
                pairs.Add(new KeyValuePair<string[], object>(rows[i], records == null ? null : records[i]));
            }
            // A stable sort: ties keep the source order.
            List<KeyValuePair<string[], object>> sorted = new List<KeyValuePair<string[], object>>();
            // Rows sort on the stored strings, which ValueComparer parses in the current culture.
            // Telerik sorts through its data layer on the typed field values, so mixed or
            // culture-formatted values can order differently here.
            IOrderedEnumerable<KeyValuePair<string[], object>> ordered = descending
                ? Enumerable.OrderByDescending(pairs, p => p.Key[index], new ValueComparer())
                : Enumerable.OrderBy(pairs, p => p.Key[index], new ValueComparer());
            sorted.AddRange(ordered);
            rows = sorted.ConvertAll(p => p.Key);
            if (records != null)
            {
                records = sorted.ConvertAll(p => p.Value);
            }
        }

        /// <summary>Compares as numbers, then as dates, then as text.</summary>
        private sealed class ValueComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                double dx, dy;
                if (double.TryParse(x, NumberStyles.Any, CultureInfo.CurrentCulture, out dx) && double.TryParse(y, NumberStyles.Any, CultureInfo.CurrentCulture, out dy))
                {
                    return dx.CompareTo(dy);
                }
                DateTime tx, ty;
                if (DateTime.TryParse(x, CultureInfo.CurrentCulture, DateTimeStyles.None, out tx) && DateTime.TryParse(y, CultureInfo.CurrentCulture, DateTimeStyles.None, out ty))
                {
                    return tx.CompareTo(ty);
                }
                return string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        /// <summary>The columns in display order: expand, selection, declared, then generated ones.</summary>
        internal List<GridColumn> RenderColumns()
        {
            List<GridColumn> list = new List<GridColumn>();
            if (HasNestedContent)
            {
                list.Add(new GridExpandColumn());
            }
            bool hasSelect = false;
            foreach (GridColumn c in columns)
            {
                hasSelect |= c is GridClientSelectColumn;
            }
            // When AllowRowSelect is on and no selection column is declared, this stub adds a
            // check-box column to the master table. Telerik's AllowRowSelect lets rows be selected
            // by clicking on the client and adds no column.
            if (!hasSelect && ownerGrid != null && ParentItem == null && ownerGrid.ClientSettings.Selecting.AllowRowSelect)
            {
                list.Add(new GridClientSelectColumn());
            }
            list.AddRange(columns);
            if (AutoGenerateColumns)
            {
                foreach (string field in Fields)
                {
                    bool declared = false;
                    foreach (GridColumn c in columns)
                    {
                        declared |= c is GridBoundColumn && string.Equals(c.DataFieldName, field, StringComparison.OrdinalIgnoreCase);
                    }
                    if (!declared)
                    {
                        GridBoundColumn auto = new GridBoundColumn();
                        auto.DataField = field;
                        auto.HeaderText = field;
                        list.Add(auto);
                    }
                }
            }
            return list;
        }

        private void CreateItems(bool binding)
        {
            Controls.Clear();
            allItems.Clear();
            dataItems.Clear();
            List<GridColumn> cols = RenderColumns();
            int span = Math.Max(1, cols.Count);

            if (CommandItemDisplay == GridCommandItemDisplay.Top || CommandItemDisplay == GridCommandItemDisplay.TopAndBottom)
            {
                AddItem(CreateCommandItem("cmdTop", span), binding, null);
            }

            GridHeaderItem header = new GridHeaderItem(this);
            header.ID = "h";
            header.TableSection = TableRowSection.TableHeader;
            for (int c = 0; c < cols.Count; c++)
            {
                TableHeaderCell cell = new TableHeaderCell();
                cell.Visible = cols[c].Visible;
                string text = cols[c].HeaderDisplayText;
                string sortField = cols[c].SortExpression ?? cols[c].DataFieldName;
                // Header sort links appear only on the master table. In Telerik, a detail table
                // with sorting enabled also sorts from its headers.
                if (ownerGrid != null && ownerGrid.AllowSorting && ParentItem == null && !string.IsNullOrEmpty(sortField))
                {
                    LinkButton sort = new LinkButton();
                    sort.ID = "s" + c;
                    sort.CommandName = RadGrid.SortCommandName;
                    sort.CommandArgument = sortField;
                    sort.CausesValidation = false;
                    sort.Text = HttpUtility.HtmlEncode(text) + SortMark(sortField);
                    cell.Controls.Add(sort);
                }
                else
                {
                    cell.Text = HttpUtility.HtmlEncode(text);
                }
                header.Cells.Add(cell);
                header.RegisterCell(cols[c].UniqueName, cell);
            }
            AddItem(header, binding, null);

            List<string[]> all = Rows;
            int size = EffectivePageSize;
            int start = size == int.MaxValue ? 0 : currentPageIndex * size;
            int end = size == int.MaxValue ? all.Count : Math.Min(all.Count, start + size);
            for (int r = start, index = 0; r < end; r++, index++)
            {
                GridDataItem item = new GridDataItem(this, index % 2 == 0 ? GridItemType.Item : GridItemType.AlternatingItem, index, all[r]);
                item.ID = "i" + index;
                item.Expanded = expandedIndexes.Contains(index);
                for (int c = 0; c < cols.Count; c++)
                {
                    TableCell cell = new TableCell();
                    cell.Visible = cols[c].Visible;
                    cols[c].InitializeCell(cell, c, item, this, all[r]);
                    item.Cells.Add(cell);
                    item.RegisterCell(cols[c].UniqueName, cell);
                }
                object record = records != null && r < records.Count ? records[r] : null;
                dataItems.Add(item);

                GridNestedViewItem nested = null;
                if (HasNestedContent)
                {
                    nested = new GridNestedViewItem(this, item);
                    nested.ID = "n" + index;
                    item.ChildItem = nested;
                    TableCell holder = new TableCell();
                    holder.ColumnSpan = span;
                    nested.Cells.Add(holder);
                    if (NestedViewTemplate != null)
                    {
                        NestedViewTemplate.InstantiateIn(holder);
                    }
                    else if (ownerGrid != null)
                    {
                        // Only the first detail table definition is built under each expanded row.
                        // Telerik shows every table in DetailTables under an expanded item.
                        GridTableView detail = detailTables[0].CloneForItem(ownerGrid, item);
                        detail.ID = "dt";
                        holder.Controls.Add(detail);
                        nested.DetailTableView = detail;
                    }
                }

                AddItem(item, binding, record);
                if (nested != null)
                {
                    AddItem(nested, binding, record);
                }
            }

            if (all.Count == 0)
            {
                GridNoRecordsItem none = new GridNoRecordsItem(this);
                none.ID = "none";
                TableCell cell = new TableCell();
                cell.ColumnSpan = span;
                cell.Text = NoMasterRecordsText;
                none.Cells.Add(cell);
                AddItem(none, binding, null);
            }

            if (ShowFooter || (ParentItem == null && ownerGrid != null && ownerGrid.ShowFooter))
            {
                GridFooterItem footer = new GridFooterItem(this);
                footer.ID = "f";
                for (int c = 0; c < cols.Count; c++)
                {
                    TableCell cell = new TableCell();
                    cell.Visible = cols[c].Visible;
                    footer.Cells.Add(cell);
                    footer.RegisterCell(cols[c].UniqueName, cell);
                }
                AddItem(footer, binding, null);
            }

            if (CommandItemDisplay == GridCommandItemDisplay.Bottom || CommandItemDisplay == GridCommandItemDisplay.TopAndBottom)
            {
                AddItem(CreateCommandItem("cmdBottom", span), binding, null);
            }

            if (size != int.MaxValue && PageCount > 1)
            {
                AddItem(CreatePager(span), binding, null);
            }
        }

        private string SortMark(string field)
        {
            if (string.IsNullOrEmpty(sortExpressionText) || !sortExpressionText.StartsWith(field + " ", StringComparison.Ordinal))
            {
                return string.Empty;
            }
            return sortExpressionText.EndsWith(" DESC", StringComparison.Ordinal) ? " &#9660;" : " &#9650;";
        }

        private void AddItem(GridItem item, bool binding, object record)
        {
            allItems.Add(item);
            if (ownerGrid != null)
            {
                ownerGrid.RaiseItemCreated(item);
            }
            Controls.Add(item);
            if (binding)
            {
                item.DataItem = record;
                item.DataBind();
                if (ownerGrid != null)
                {
                    ownerGrid.RaiseItemDataBound(item);
                }
            }
        }

        private GridCommandItem CreateCommandItem(string id, int span)
        {
            GridCommandItem item = new GridCommandItem(this);
            item.ID = id;
            TableCell cell = new TableCell();
            cell.ColumnSpan = span;
            item.Cells.Add(cell);
            if (CommandItemTemplate != null)
            {
                CommandItemTemplate.InstantiateIn(cell);
            }
            else
            {
                // With no CommandItemTemplate, the default command item gets Refresh plus
                // whichever export buttons are switched on. Telerik's default command item also
                // shows an "Add new record" button, which this stub never adds.
                AddCommandButton(cell, true, "rb", "Refresh", RadGrid.RebindGridCommandName);
                AddCommandButton(cell, commandItemSettings.ShowExportToExcelButton, "xl", "Export to Excel", RadGrid.ExportToExcelCommandName);
                AddCommandButton(cell, commandItemSettings.ShowExportToWordButton, "wd", "Export to Word", RadGrid.ExportToWordCommandName);
                AddCommandButton(cell, commandItemSettings.ShowExportToCsvButton, "csv", "Export to CSV", RadGrid.ExportToCsvCommandName);
                AddCommandButton(cell, commandItemSettings.ShowExportToPdfButton, "pdf", "Export to PDF", RadGrid.ExportToPdfCommandName);
            }
            return item;
        }

        private static void AddCommandButton(TableCell cell, bool show, string id, string text, string commandName)
        {
            if (!show)
            {
                return;
            }
            LinkButton button = new LinkButton();
            button.ID = id;
            button.Text = text;
            button.CommandName = commandName;
            button.CausesValidation = false;
            cell.Controls.Add(button);
            cell.Controls.Add(new LiteralControl(" "));
        }

        private GridPagerItem CreatePager(int span)
        {
            GridPagerItem pager = new GridPagerItem(this);
            pager.ID = "pg";
            TableCell cell = new TableCell();
            cell.ColumnSpan = span;
            pager.Cells.Add(cell);
            GridPagerMode mode = ownerGrid.PagerStyle.Mode;
            int count = PageCount;
            if (mode != GridPagerMode.NumericPages)
            {
                AddPagerLink(cell, "first", "&laquo;", "First", currentPageIndex > 0);
                AddPagerLink(cell, "prev", "&lsaquo; Prev", "Prev", currentPageIndex > 0);
            }
            if (mode != GridPagerMode.NextPrev)
            {
                for (int p = 0; p < count; p++)
                {
                    if (p == currentPageIndex)
                    {
                        cell.Controls.Add(new LiteralControl("<strong>" + (p + 1) + "</strong> "));
                    }
                    else
                    {
                        AddPagerLink(cell, "p" + p, (p + 1).ToString(), (p + 1).ToString(), true);
                    }
                }
            }
            if (mode != GridPagerMode.NumericPages)
            {
                AddPagerLink(cell, "next", "Next &rsaquo;", "Next", currentPageIndex < count - 1);
                AddPagerLink(cell, "last", "&raquo;", "Last", currentPageIndex < count - 1);
            }
            cell.Controls.Add(new LiteralControl(" Page " + (currentPageIndex + 1) + " of " + count + ", " + Rows.Count + " items"));
            return pager;
        }

        private static void AddPagerLink(TableCell cell, string id, string text, string argument, bool enabled)
        {
            LinkButton link = new LinkButton();
            link.ID = id;
            link.Text = text;
            link.CommandName = RadGrid.PageCommandName;
            link.CommandArgument = argument;
            link.CausesValidation = false;
            link.Enabled = enabled;
            cell.Controls.Add(link);
            cell.Controls.Add(new LiteralControl(" "));
        }

        internal void ApplyPageCommand(string argument)
        {
            int count = PageCount;
            switch (argument)
            {
                case "First": currentPageIndex = 0; break;
                case "Prev": currentPageIndex = Math.Max(0, currentPageIndex - 1); break;
                case "Next": currentPageIndex = Math.Min(count - 1, currentPageIndex + 1); break;
                case "Last": currentPageIndex = count - 1; break;
                default:
                    int page;
                    if (int.TryParse(argument, out page))
                    {
                        currentPageIndex = Math.Max(0, Math.Min(count - 1, page - 1));
                    }
                    break;
            }
        }

        internal void ApplySortCommand(string field)
        {
            if (sortExpressionText == field + " ASC")
            {
                sortExpressionText = field + " DESC";
            }
            else if (sortExpressionText == field + " DESC")
            {
                sortExpressionText = null;
            }
            else
            {
                sortExpressionText = field + " ASC";
            }
        }

        /// <summary>Fills the detail tables of expanded rows that have no rows yet (and their own expanded rows).</summary>
        internal void BindExpandedDetails()
        {
            foreach (GridDataItem item in dataItems)
            {
                if (item.Expanded && item.ChildItem != null && item.ChildItem.DetailTableView != null)
                {
                    GridTableView detail = item.ChildItem.DetailTableView;
                    if (!detail.HasRows)
                    {
                        ownerGrid.BindDetailTable(detail);
                    }
                    detail.BindExpandedDetails();
                }
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // The table gets a fixed border and padding. Telerik styles its grid tables through
            // skin CSS classes instead.
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "1");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "3");
            writer.AddStyleAttribute("border-collapse", "collapse");
            base.AddAttributesToRender(writer);
        }
    }
}
