// Stand-in for the appearance classes of Telerik's charting (namespace Telerik.Charting.Styles),
// written from the members 003_LanreVik's Home page sets on RadChart axes and series.
using System.Drawing;

namespace Telerik.Charting.Styles
{
    public class TextProperties
    {
        public Font Font { get; set; }

        public Color Color { get; set; } = Color.Black;
    }

    public class TextAppearance
    {
        private readonly TextProperties textProperties = new TextProperties();

        public TextProperties TextProperties { get { return textProperties; } }
    }

    public class AxisAppearance
    {
        private readonly TextAppearance textAppearance = new TextAppearance();

        public TextAppearance TextAppearance { get { return textAppearance; } }
    }

    public class Border
    {
        public Color Color { get; set; } = Color.Empty;
    }

    public class SeriesAppearance
    {
        private readonly Border border = new Border();

        public Border Border { get { return border; } }

        /// <summary>Show each item's value beside its bar.</summary>
        public bool ShowLabels { get; set; } = true;
    }
}
