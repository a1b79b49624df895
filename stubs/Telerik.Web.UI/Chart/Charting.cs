// Stand-in for Telerik's charting model (namespace Telerik.Charting): series with items, axes
// with labels, the plot area. Written from the members 003_LanreVik's Home page uses.
using System.Collections.Generic;
using Telerik.Charting.Styles;

namespace Telerik.Charting
{
    /// <summary>Chart kinds offered in the pages' chart-type combos; the stand-in draws every kind as bars.</summary>
    public enum ChartSeriesType
    {
        Bar,
        StackedBar,
        Line,
        Spline,
        Area,
        SplineArea,
        Point,
        Pie
    }

    public enum ChartAxisLayoutMode
    {
        Normal,
        Between,
        NextTick
    }

    public class ChartSeriesItem
    {
        public ChartSeriesItem() { }

        public ChartSeriesItem(double value) { YValue = value; }

        public double YValue { get; set; }
    }

    public class ChartSeries
    {
        private readonly List<ChartSeriesItem> items = new List<ChartSeriesItem>();
        private readonly SeriesAppearance appearance = new SeriesAppearance();

        public ChartSeries() { }

        public ChartSeries(string name) { Name = name; }

        public string Name { get; set; }

        public ChartSeriesType Type { get; set; }

        public List<ChartSeriesItem> Items { get { return items; } }

        public SeriesAppearance Appearance { get { return appearance; } }

        public void AddItem(double value) { items.Add(new ChartSeriesItem(value)); }
    }

    public class ChartSeriesCollection : List<ChartSeries>
    {
    }

    /// <summary>What RadChart.Chart holds: the series.</summary>
    public class Chart
    {
        private readonly ChartSeriesCollection series = new ChartSeriesCollection();

        public ChartSeriesCollection Series { get { return series; } }
    }

    public class TextBlock
    {
        public string Text { get; set; }
    }

    public class ChartAxisLabel
    {
        private readonly TextBlock textBlock = new TextBlock();

        public TextBlock TextBlock { get { return textBlock; } }
    }

    public class ChartAxis
    {
        private readonly AxisAppearance appearance = new AxisAppearance();
        private readonly ChartAxisLabel axisLabel = new ChartAxisLabel();

        public AxisAppearance Appearance { get { return appearance; } }

        public ChartAxisLabel AxisLabel { get { return axisLabel; } }

        /// <summary>
        /// AutoScale is stored but never read here, so added X-axis labels always show; RadChart
        /// shows custom X-axis items only once AutoScale is false.
        /// </summary>
        public bool AutoScale { get; set; } = true;
    }

    public class ChartXAxis : ChartAxis
    {
        private readonly List<string> items = new List<string>();

        public List<string> Items { get { return items; } }

        /// <summary>
        /// Stored but ignored when drawing here; RadChart uses it to set where items sit relative
        /// to the axis ticks.
        /// </summary>
        public ChartAxisLayoutMode LayoutMode { get; set; }

        public void AddItem(string label) { items.Add(label); }

        public void Clear() { items.Clear(); }
    }

    public class ChartYAxis : ChartAxis
    {
    }

    public class ChartPlotArea
    {
        private readonly ChartXAxis xAxis = new ChartXAxis();
        private readonly ChartYAxis yAxis = new ChartYAxis();
        private readonly ChartYAxis yAxis2 = new ChartYAxis();

        public ChartXAxis XAxis { get { return xAxis; } }

        public ChartYAxis YAxis { get { return yAxis; } }

        public ChartYAxis YAxis2 { get { return yAxis2; } }
    }
}
