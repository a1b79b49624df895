// Stand-in for Telerik's RadGrid event arguments, delegates and enumerations (Telerik.Web.UI).
// Written from the handlers and enum members 003_LanreVik uses.
using System;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridItemType
    {
        Item,
        AlternatingItem,
        Header,
        Footer,
        CommandItem,
        Pager,
        NestedView,
        NoRecordsItem
    }

    public enum GridPagerMode
    {
        NextPrev,
        NumericPages,
        NextPrevAndNumeric
    }

    public enum GridExcelExportFormat
    {
        Html,
        ExcelML
    }

    public enum ExportType
    {
        Excel,
        Word,
        Csv,
        Pdf
    }

    public enum GridCommandItemDisplay
    {
        None,
        Top,
        Bottom,
        TopAndBottom
    }

    public class GridNeedDataSourceEventArgs : EventArgs
    {
        public GridNeedDataSourceEventArgs(bool isFromDetailTable, GridTableView detailTableView)
        {
            IsFromDetailTable = isFromDetailTable;
            DetailTableView = detailTableView;
        }

        /// <summary>True when the rows are wanted for an expanded row's detail table.</summary>
        public bool IsFromDetailTable { get; private set; }

        /// <summary>The detail table being filled (null for the master table).</summary>
        public GridTableView DetailTableView { get; private set; }
    }

    public class GridItemEventArgs : EventArgs
    {
        public GridItemEventArgs(GridItem item) { Item = item; }

        public GridItem Item { get; private set; }
    }

    public class GridCommandEventArgs : CommandEventArgs
    {
        public GridCommandEventArgs(GridItem item, object commandSource, CommandEventArgs original)
            : base(original)
        {
            Item = item;
            CommandSource = commandSource;
        }

        public GridItem Item { get; private set; }

        public object CommandSource { get; private set; }

        /// <summary>Set by a handler to stop the grid's own handling of the command.</summary>
        public bool Canceled { get; set; }
    }

    public class GridExportingArgs : EventArgs
    {
        public GridExportingArgs(ExportType exportType) { ExportType = exportType; }

        public ExportType ExportType { get; private set; }
    }

    public delegate void GridNeedDataSourceEventHandler(object sender, GridNeedDataSourceEventArgs e);

    public delegate void GridItemEventHandler(object sender, GridItemEventArgs e);

    public delegate void GridCommandEventHandler(object sender, GridCommandEventArgs e);

    public delegate void GridExportingEventHandler(object sender, GridExportingArgs e);
}
