// Stand-in for Telerik's RadChart (Telerik.Web.UI), written from 003_LanreVik's Home page: the
// series and axis labels set in code are kept in view state and drawn as an HTML table of
// horizontal bars, one row per item (every series type is drawn as bars).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Charting;

namespace Telerik.Web.UI
{
    public class RadChart : WebControl
    {
        private readonly Chart chart = new Chart();
        private readonly ChartPlotArea plotArea = new ChartPlotArea();

        public Chart Chart { get { return chart; } }

        public ChartPlotArea PlotArea { get { return plotArea; } }

        /// <summary>Title shown above the bars.</summary>
        public string ChartTitle { get; set; }

        public void AddChartSeries(ChartSeries series)
        {
            chart.Series.Add(series);
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override object SaveViewState()
        {
            List<object> series = new List<object>();
            foreach (ChartSeries s in chart.Series)
            {
                List<double> values = s.Items.ConvertAll(i => i.YValue);
                series.Add(new object[] { s.Name, (int)s.Type, values.ToArray(), ColorTranslator.ToHtml(s.Appearance.Border.Color), s.Appearance.ShowLabels });
            }
            Font font = plotArea.XAxis.Appearance.TextAppearance.TextProperties.Font;
            object[] axis = new object[]
            {
                plotArea.XAxis.Items.ToArray(), plotArea.XAxis.AxisLabel.TextBlock.Text, plotArea.YAxis.AxisLabel.TextBlock.Text,
                plotArea.YAxis2.AxisLabel.TextBlock.Text, font == null ? null : font.Name, font == null ? 0f : font.Size,
                ColorTranslator.ToHtml(plotArea.XAxis.Appearance.TextAppearance.TextProperties.Color)
            };
            return new object[] { base.SaveViewState(), series.ToArray(), axis };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] state = savedState as object[];
            if (state == null || state.Length != 3)
            {
                base.LoadViewState(savedState);
                return;
            }
            base.LoadViewState(state[0]);
            chart.Series.Clear();
            foreach (object[] s in (object[])state[1])
            {
                ChartSeries series = new ChartSeries((string)s[0]);
                series.Type = (ChartSeriesType)(int)s[1];
                foreach (double v in (double[])s[2])
                {
                    series.AddItem(v);
                }
                series.Appearance.Border.Color = ColorTranslator.FromHtml((string)s[3]);
                series.Appearance.ShowLabels = (bool)s[4];
                chart.Series.Add(series);
            }
            object[] axis = (object[])state[2];
            plotArea.XAxis.Clear();
            foreach (string label in (string[])axis[0])
            {
                plotArea.XAxis.AddItem(label);
            }
            plotArea.XAxis.AxisLabel.TextBlock.Text = (string)axis[1];
            plotArea.YAxis.AxisLabel.TextBlock.Text = (string)axis[2];
            plotArea.YAxis2.AxisLabel.TextBlock.Text = (string)axis[3];
            if (axis[4] != null)
            {
                plotArea.XAxis.Appearance.TextAppearance.TextProperties.Font = new Font((string)axis[4], (float)axis[5]);
            }
            plotArea.XAxis.Appearance.TextAppearance.TextProperties.Color = ColorTranslator.FromHtml((string)axis[6]);
        }

        /// <summary>
        /// RadChart renders its chart as an image; this stub writes HTML instead, ignores AutoScale
        /// and LayoutMode, and uses the X-axis text font and color only for the row labels.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            StringBuilder sb = new StringBuilder();
            // ChartTitle is a plain string in this stub, while RadChart's ChartTitle is an object
            // whose text is set through its TextBlock.
            if (!string.IsNullOrEmpty(ChartTitle))
            {
                sb.Append("<div style=\"font-weight:bold\">").Append(HttpUtility.HtmlEncode(ChartTitle)).Append("</div>");
            }

            int count = 0;
            double max = 0;
            foreach (ChartSeries s in chart.Series)
            {
                count = Math.Max(count, s.Items.Count);
                foreach (ChartSeriesItem item in s.Items)
                {
                    max = Math.Max(max, item.YValue);
                }
            }

            if (count == 0)
            {
                sb.Append("<div class=\"rcNoData\">No data</div>");
                writer.Write(sb.ToString());
                return;
            }

            string labelStyle = string.Empty;
            var props = plotArea.XAxis.Appearance.TextAppearance.TextProperties;
            if (props.Font != null)
            {
                labelStyle += "font-family:'" + props.Font.Name.Replace("'", string.Empty) + "';font-size:" + props.Font.SizeInPoints.ToString(CultureInfo.InvariantCulture) + "pt;";
            }
            if (!props.Color.IsEmpty)
            {
                labelStyle += "color:" + ColorTranslator.ToHtml(props.Color) + ";";
            }

            sb.Append("<table class=\"rcTable\" cellpadding=\"2\" style=\"width:100%\">");
            for (int i = 0; i < count; i++)
            {
                string label = i < plotArea.XAxis.Items.Count ? plotArea.XAxis.Items[i] : (i + 1).ToString(CultureInfo.InvariantCulture);
                sb.Append("<tr><td style=\"white-space:nowrap;width:1%;").Append(labelStyle).Append("\">")
                  .Append(HttpUtility.HtmlEncode(label)).Append("</td><td>");
                foreach (ChartSeries s in chart.Series)
                {
                    if (i >= s.Items.Count)
                    {
                        continue;
                    }
                    double value = s.Items[i].YValue;
                    // Negative values get a zero-width bar here, while RadChart draws them on the
                    // other side of the zero line.
                    double percent = max <= 0 ? 0 : Math.Max(0, value) * 100.0 / max;
                    string border = s.Appearance.Border.Color.IsEmpty ? string.Empty : "border:1px solid " + ColorTranslator.ToHtml(s.Appearance.Border.Color) + ";";
                    string valueText = value.ToString(CultureInfo.CurrentCulture);
                    sb.Append("<div title=\"").Append(HttpUtility.HtmlAttributeEncode((s.Name ?? string.Empty) + " " + label + ": " + valueText))
                      .Append("\" style=\"display:inline-block;height:14px;min-width:1px;background:SteelBlue;").Append(border)
                      .Append("width:").Append(percent.ToString("0.##", CultureInfo.InvariantCulture)).Append("%\"></div>");
                    if (s.Appearance.ShowLabels)
                    {
                        sb.Append(" <span>").Append(HttpUtility.HtmlEncode(valueText)).Append("</span>");
                    }
                    sb.Append("<br />");
                }
                sb.Append("</td></tr>");
            }
            sb.Append("</table>");

            string xLabel = plotArea.XAxis.AxisLabel.TextBlock.Text;
            // Only one Y-axis title is shown here, the secondary axis's when it is set, placed
            // after the X-axis title below the bars; RadChart draws each axis title beside its own
            // axis.
            string yLabel = plotArea.YAxis2.AxisLabel.TextBlock.Text ?? plotArea.YAxis.AxisLabel.TextBlock.Text;
            if (!string.IsNullOrEmpty(xLabel) || !string.IsNullOrEmpty(yLabel))
            {
                sb.Append("<div class=\"rcAxisLabels\" style=\"font-size:smaller\">").Append(HttpUtility.HtmlEncode(xLabel ?? string.Empty));
                if (!string.IsNullOrEmpty(yLabel) && yLabel != xLabel)
                {
                    sb.Append(" &nbsp; ").Append(HttpUtility.HtmlEncode(yLabel));
                }
                sb.Append("</div>");
            }
            writer.Write(sb.ToString());
        }
    }
}
