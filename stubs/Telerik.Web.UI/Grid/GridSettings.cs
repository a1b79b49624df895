// Stand-in for Telerik's RadGrid setting objects (Telerik.Web.UI): export, client (scrolling,
// selection), grouping, pager style, command item, paging manager, sort expressions and the
// parent/child relation of a detail table. Written from 003_LanreVik's calls and the markup the
// pages need.
using System.ComponentModel;
using System.Web.UI;

namespace Telerik.Web.UI
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridExportSettings
    {
        private readonly GridExcelSettings excel = new GridExcelSettings();

        public string FileName { get; set; } = "RadGridExport";

        /// <summary>Export only the data columns (not template, button, selection or expand columns).</summary>
        public bool ExportOnlyData { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridExcelSettings Excel { get { return excel; } }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridExcelSettings
    {
        public string FileExtension { get; set; } = "xls";

        public GridExcelExportFormat Format { get; set; } = GridExcelExportFormat.Html;
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridClientSettings
    {
        private readonly GridScrolling scrolling = new GridScrolling();
        private readonly GridSelecting selecting = new GridSelecting();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridScrolling Scrolling { get { return scrolling; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridSelecting Selecting { get { return selecting; } }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridScrolling
    {
        public bool AllowScroll { get; set; }

        /// <summary>Kept for markup; the header scrolls with the rows here.</summary>
        public bool UseStaticHeaders { get; set; }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridSelecting
    {
        /// <summary>Adds a check box to each row; checked rows are the grid's SelectedItems.</summary>
        public bool AllowRowSelect { get; set; }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridGroupingSettings
    {
        /// <summary>Kept for markup and code; there is no grouping or filtering here.</summary>
        public bool CaseSensitive { get; set; } = true;
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridPagerStyle
    {
        public GridPagerMode Mode { get; set; } = GridPagerMode.NextPrevAndNumeric;
    }

    /// <summary>Buttons of the default command item (used when there is no CommandItemTemplate).</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridCommandItemSettings
    {
        public bool ShowExportToExcelButton { get; set; }
        public bool ShowExportToWordButton { get; set; }
        public bool ShowExportToCsvButton { get; set; }
        public bool ShowExportToPdfButton { get; set; }
    }

    /// <summary>Detail rows shown under a master row are those whose DetailKeyField equals the row's MasterKeyField.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridRelationFields
    {
        public string MasterKeyField { get; set; }

        public string DetailKeyField { get; set; }
    }

    public class GridPagingManager
    {
        private readonly GridTableView view;

        internal GridPagingManager(GridTableView view) { this.view = view; }

        public int CurrentPageIndex
        {
            get { return view.CurrentPageIndex; }
            set { view.CurrentPageIndex = value; }
        }

        public int PageSize { get { return view.EffectivePageSize; } }

        public int PageCount { get { return view.PageCount; } }
    }

    public class GridSortExpressionCollection
    {
        private readonly GridTableView view;

        internal GridSortExpressionCollection(GridTableView view) { this.view = view; }

        public int Count { get { return string.IsNullOrEmpty(view.SortExpressionText) ? 0 : 1; } }

        public void Clear() { view.SortExpressionText = null; }
    }
}
