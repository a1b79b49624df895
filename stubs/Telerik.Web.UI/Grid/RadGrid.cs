// Stand-in for Telerik's RadGrid (Telerik.Web.UI), written from 003_LanreVik's calls.
// Life cycle: rows restored from view state need no data; a grid without rows asks for them
// with NeedDataSource during Load (first request, or view state off) or PreRender; Rebind asks
// again. Buttons inside rows bubble up as ItemCommand; the grid then does its own part for the
// commands ExpandCollapse (toggles the row unless the handler set Expanded itself, then raises
// ItemCreated again for the row and its nested row), Page, Sort, RebindGrid and ExportTo* (for
// these it raises GridExporting first and exports itself if the handler did not). ExportTo*
// never raises GridExporting.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadGrid : WebControl, INamingContainer
    {
        internal const string ExpandCollapseCommandName = "ExpandCollapse";
        internal const string PageCommandName = "Page";
        internal const string SortCommandName = "Sort";
        internal const string RebindGridCommandName = "RebindGrid";
        internal const string ExportToExcelCommandName = "ExportToExcel";
        internal const string ExportToWordCommandName = "ExportToWord";
        internal const string ExportToCsvCommandName = "ExportToCsv";
        internal const string ExportToPdfCommandName = "ExportToPdf";

        private readonly GridTableView masterTableView;
        private readonly GridExportSettings exportSettings = new GridExportSettings();
        private readonly GridClientSettings clientSettings = new GridClientSettings();
        private readonly GridGroupingSettings groupingSettings = new GridGroupingSettings();
        private readonly GridPagerStyle pagerStyle = new GridPagerStyle();
        private bool bound;

        public RadGrid()
        {
            masterTableView = new GridTableView(this);
            masterTableView.ID = "mtv";
            Controls.Add(masterTableView);
            PageSize = 10;
        }

        public event GridNeedDataSourceEventHandler NeedDataSource;
        public event GridCommandEventHandler ItemCommand;
        public event GridItemEventHandler ItemCreated;
        public event GridItemEventHandler ItemDataBound;
        public event GridExportingEventHandler GridExporting;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridTableView MasterTableView { get { return masterTableView; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridExportSettings ExportSettings { get { return exportSettings; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridClientSettings ClientSettings { get { return clientSettings; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridGroupingSettings GroupingSettings { get { return groupingSettings; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridPagerStyle PagerStyle { get { return pagerStyle; } }

        public object DataSource
        {
            get { return masterTableView.DataSource; }
            set { masterTableView.DataSource = value; }
        }

        public bool AllowPaging { get; set; }

        public int PageSize { get; set; }

        public bool AllowSorting { get; set; }

        /// <summary>Kept for markup and code; there is no filter row here.</summary>
        public bool AllowFilteringByColumn { get; set; }

        /// <summary>Kept for markup; selection comes from the row check boxes (ClientSettings.Selecting.AllowRowSelect or a GridClientSelectColumn).</summary>
        public bool AllowMultiRowSelection { get; set; }

        public bool ShowFooter { get; set; }

        public bool AutoGenerateColumns
        {
            get { return masterTableView.AutoGenerateColumns; }
            set { masterTableView.AutoGenerateColumns = value; }
        }

        public GridDataItemCollection Items { get { return masterTableView.Items; } }

        public IList<GridItem> SelectedItems
        {
            get
            {
                List<GridItem> list = new List<GridItem>();
                foreach (GridDataItem item in masterTableView.Items)
                {
                    if (item.Selected)
                    {
                        list.Add(item);
                    }
                }
                return list;
            }
        }

        /// <summary>Binds the master table to DataSource (asking NeedDataSource first when none is set).</summary>
        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            if (masterTableView.DataSource == null)
            {
                RaiseNeedDataSource(false, null);
            }
            masterTableView.BindData(masterTableView.DataSource, false);
            bound = true;
        }

        /// <summary>Asks NeedDataSource for the rows again and rebuilds the master table.</summary>
        public void Rebind()
        {
            masterTableView.DataSource = null;
            RaiseNeedDataSource(false, null);
            masterTableView.BindData(masterTableView.DataSource, false);
            bound = true;
        }

        /// <summary>
        /// Detail tables are filled here through NeedDataSource, with its first argument true, and
        /// only from the first entry of DetailTables. Telerik's RadGrid raises a separate
        /// DetailTableDataBind event for them and can hold several detail tables on one level.
        /// </summary>
        internal void BindDetailTable(GridTableView detail)
        {
            GridTableView definition = detail.ParentItem.OwnerTableView.DetailTables[0];
            definition.DataSource = null;
            detail.DataSource = null;
            RaiseNeedDataSource(true, detail);
            object source = detail.DataSource ?? definition.DataSource;
            GridRelationFields relation = detail.ParentTableRelation;
            if (!string.IsNullOrEmpty(relation.MasterKeyField) && !string.IsNullOrEmpty(relation.DetailKeyField))
            {
                GridDataItem parent = detail.ParentItem;
                string key = parent.OwnerTableView.GetFieldValue(parent.Row, relation.MasterKeyField);
                detail.BindData(source, true, relation.DetailKeyField, key);
            }
            else
            {
                detail.BindData(source, true);
            }
        }

        private void RaiseNeedDataSource(bool fromDetail, GridTableView detail)
        {
            GridNeedDataSourceEventHandler handler = NeedDataSource;
            if (handler != null)
            {
                handler(this, new GridNeedDataSourceEventArgs(fromDetail, detail));
            }
        }

        internal void RaiseItemCreated(GridItem item)
        {
            GridItemEventHandler handler = ItemCreated;
            if (handler != null)
            {
                handler(this, new GridItemEventArgs(item));
            }
        }

        internal void RaiseItemDataBound(GridItem item)
        {
            GridItemEventHandler handler = ItemDataBound;
            if (handler != null)
            {
                handler(this, new GridItemEventArgs(item));
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!bound && !masterTableView.HasRows)
            {
                Rebind();
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (!bound && !masterTableView.HasRows)
            {
                Rebind();
            }
            masterTableView.BindExpandedDetails();
            base.OnPreRender(e);
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            GridCommandEventArgs command = args as GridCommandEventArgs;
            if (command == null)
            {
                return false;
            }
            HandleCommand(command);
            return true;
        }

        private void HandleCommand(GridCommandEventArgs e)
        {
            bool wasExpanded = e.Item != null && e.Item.Expanded;
            GridCommandEventHandler handler = ItemCommand;
            if (handler != null)
            {
                handler(this, e);
            }
            if (e.Canceled)
            {
                return;
            }
            GridTableView view = e.Item != null ? e.Item.OwnerTableView : masterTableView;
            string argument = e.CommandArgument == null ? string.Empty : e.CommandArgument.ToString();
            switch (e.CommandName)
            {
                case ExpandCollapseCommandName:
                    // The handler may have set Expanded itself; otherwise the row toggles.
                    if (e.Item != null && e.Item.Expanded == wasExpanded)
                    {
                        e.Item.Expanded = !wasExpanded;
                    }
                    // ItemCreated is raised again for the row and its nested row, so that handlers
                    // that show or hide nested content by ParentItem.Expanded see the new state.
                    GridDataItem dataItem = e.Item as GridDataItem;
                    if (dataItem != null)
                    {
                        RaiseItemCreated(dataItem);
                        if (dataItem.ChildItem != null)
                        {
                            RaiseItemCreated(dataItem.ChildItem);
                        }
                    }
                    break;
                // Paging and sorting take effect right after ItemCommand here, with no
                // PageIndexChanged or SortCommand event. Telerik's RadGrid raises both of those
                // events.
                case PageCommandName:
                    view.ApplyPageCommand(argument);
                    view.Rebind();
                    break;
                case SortCommandName:
                    view.ApplySortCommand(argument);
                    view.Rebind();
                    break;
                case RebindGridCommandName:
                    Rebind();
                    break;
                case ExportToExcelCommandName:
                    RaiseExporting(view, ExportType.Excel);
                    break;
                case ExportToWordCommandName:
                    RaiseExporting(view, ExportType.Word);
                    break;
                case ExportToCsvCommandName:
                    RaiseExporting(view, ExportType.Csv);
                    break;
                case ExportToPdfCommandName:
                    RaiseExporting(view, ExportType.Pdf);
                    break;
            }
        }

        private void RaiseExporting(GridTableView view, ExportType type)
        {
            GridExportingEventHandler handler = GridExporting;
            if (handler != null)
            {
                handler(this, new GridExportingArgs(type));
            }
            // Reached only when the handler did not export (an export ends the response).
            GridExport.Export(view, type);
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Scrolling here only sets overflow and a 300px max-height on the outer div, and only
            // when Height is empty. Telerik's RadGrid scrolls a separate data area sized by
            // ClientSettings.Scrolling.ScrollHeight and can keep the headers static.
            if (clientSettings.Scrolling.AllowScroll)
            {
                writer.AddStyleAttribute("overflow", "auto");
                if (Height.IsEmpty)
                {
                    writer.AddStyleAttribute("max-height", "300px");
                }
            }
            base.AddAttributesToRender(writer);
        }
    }
}
