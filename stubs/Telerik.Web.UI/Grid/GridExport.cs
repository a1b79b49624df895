// Stand-in for Telerik's RadGrid export (Telerik.Web.UI), written from 003_LanreVik's calls to
// ExportToExcel/ExportToCSV/ExportToWord/ExportToPdf and the ExportSettings it sets. The file
// holds the table's visible data columns and all its rows (every page): CSV; Excel as an HTML
// table or, with Format ExcelML, as an Excel 2003 XML workbook; Word as HTML; PDF as plain
// monospaced text pages. It is sent as an attachment and the response ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace Telerik.Web.UI
{
    internal static class GridExport
    {
        internal static void Export(GridTableView view, ExportType type)
        {
            RadGrid grid = view.OwnerGrid;
            if (!view.HasRows && view.ParentItem == null)
            {
                grid.Rebind();
            }
            GridExportSettings settings = grid.ExportSettings;

            List<GridColumn> columns = new List<GridColumn>();
            foreach (GridColumn column in view.RenderColumns())
            {
                if (column.Visible && (column.IsDataColumn || (!settings.ExportOnlyData && column is GridTemplateColumn)))
                {
                    columns.Add(column);
                }
            }

            Dictionary<string[], GridDataItem> itemsByRow = new Dictionary<string[], GridDataItem>();
            foreach (GridDataItem item in view.Items)
            {
                if (item.Row != null)
                {
                    itemsByRow[item.Row] = item;
                }
            }

            List<string> headers = columns.ConvertAll(c => c.HeaderDisplayText);
            List<string[]> table = new List<string[]>();
            // Every row of view.Rows is written, whatever page the grid shows; RadGrid exports
            // only the current page unless ExportSettings.IgnorePaging is true.
            foreach (string[] row in view.Rows)
            {
                string[] values = new string[columns.Count];
                for (int c = 0; c < columns.Count; c++)
                {
                    if (columns[c].IsDataColumn)
                    {
                        values[c] = view.GetFieldValue(row, columns[c].DataFieldName);
                    }
                    else
                    {
                        GridDataItem item;
                        TableCell cell = itemsByRow.TryGetValue(row, out item) ? item[columns[c].UniqueName] : null;
                        values[c] = cell == null ? string.Empty : CellText(cell);
                    }
                }
                table.Add(values);
            }

            string fileName = CleanFileName(string.IsNullOrEmpty(settings.FileName) ? "RadGridExport" : settings.FileName);
            byte[] content;
            string contentType;
            switch (type)
            {
                case ExportType.Csv:
                    content = Encoding.UTF8.GetPreamble();
                    content = Concat(content, Encoding.UTF8.GetBytes(ToCsv(headers, table)));
                    contentType = "text/csv";
                    fileName += ".csv";
                    break;
                case ExportType.Word:
                    content = Encoding.UTF8.GetBytes(ToHtml(headers, table, settings.FileName));
                    contentType = "application/msword";
                    fileName += ".doc";
                    break;
                case ExportType.Pdf:
                    content = ToPdf(headers, table, settings.FileName);
                    contentType = "application/pdf";
                    fileName += ".pdf";
                    break;
                default:
                    content = settings.Excel.Format == GridExcelExportFormat.ExcelML
                        ? Encoding.UTF8.GetBytes(ToExcelXml(headers, table))
                        : Encoding.UTF8.GetBytes(ToHtml(headers, table, settings.FileName));
                    contentType = "application/vnd.ms-excel";
                    fileName += "." + (string.IsNullOrEmpty(settings.Excel.FileExtension) ? "xls" : settings.Excel.FileExtension.TrimStart('.'));
                    break;
            }

            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = contentType;
            response.AddHeader("Content-Disposition", "attachment; filename=\"" + fileName + "\"");
            response.BinaryWrite(content);
            response.End();
        }

        /// <summary>The text a template cell shows: its Text, or the text of the text controls inside it.</summary>
        private static string CellText(Control cell)
        {
            StringBuilder text = new StringBuilder();
            TableCell tableCell = cell as TableCell;
            if (tableCell != null && !tableCell.HasControls())
            {
                return HttpUtility.HtmlDecode(tableCell.Text);
            }
            foreach (Control c in cell.Controls)
            {
                if (!c.Visible)
                {
                    continue;
                }
                ITextControl textControl = c as ITextControl;
                LiteralControl literal = c as LiteralControl;
                if (textControl != null)
                {
                    text.Append(StripTags(textControl.Text));
                }
                else if (literal != null)
                {
                    text.Append(StripTags(literal.Text));
                }
                else if (c.HasControls())
                {
                    text.Append(CellText(c));
                }
            }
            return text.ToString().Trim();
        }

        private static string StripTags(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            bool inTag = false;
            foreach (char ch in html)
            {
                if (ch == '<') inTag = true;
                else if (ch == '>') inTag = false;
                else if (!inTag) sb.Append(ch);
            }
            return HttpUtility.HtmlDecode(sb.ToString());
        }

        private static string CleanFileName(string name)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in name)
            {
                sb.Append(ch < 32 || ch == '"' || ch == '\\' || ch == '/' ? '_' : ch);
            }
            return sb.ToString();
        }

        private static byte[] Concat(byte[] a, byte[] b)
        {
            byte[] result = new byte[a.Length + b.Length];
            Buffer.BlockCopy(a, 0, result, 0, a.Length);
            Buffer.BlockCopy(b, 0, result, a.Length, b.Length);
            return result;
        }

        internal static string ToCsv(List<string> headers, List<string[]> table)
        {
            StringBuilder sb = new StringBuilder();
            AppendCsvLine(sb, headers.ToArray());
            foreach (string[] row in table)
            {
                AppendCsvLine(sb, row);
            }
            return sb.ToString();
        }

        private static void AppendCsvLine(StringBuilder sb, string[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0) sb.Append(',');
                string v = values[i] ?? string.Empty;
                if (v.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                {
                    v = "\"" + v.Replace("\"", "\"\"") + "\"";
                }
                sb.Append(v);
            }
            sb.Append("\r\n");
        }

        internal static string ToHtml(List<string> headers, List<string[]> table, string title)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /><title>")
              .Append(HttpUtility.HtmlEncode(title ?? string.Empty)).Append("</title></head><body><table border=\"1\"><tr>");
            foreach (string h in headers)
            {
                sb.Append("<th>").Append(HttpUtility.HtmlEncode(h)).Append("</th>");
            }
            sb.Append("</tr>");
            foreach (string[] row in table)
            {
                sb.Append("<tr>");
                foreach (string v in row)
                {
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(v ?? string.Empty)).Append("</td>");
                }
                sb.Append("</tr>");
            }
            sb.Append("</table></body></html>");
            return sb.ToString();
        }

        internal static string ToExcelXml(List<string> headers, List<string[]> table)
        {
            const string ns = "urn:schemas-microsoft-com:office:spreadsheet";
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xs = new XmlWriterSettings();
            xs.Indent = false;
            xs.CheckCharacters = false;
            using (XmlWriter w = XmlWriter.Create(new StringWriterUtf8(sb), xs))
            {
                w.WriteStartDocument();
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                w.WriteStartElement("Workbook", ns);
                w.WriteAttributeString("xmlns", "ss", null, ns);
                w.WriteStartElement("Worksheet", ns);
                w.WriteAttributeString("Name", ns, "Sheet1");
                w.WriteStartElement("Table", ns);
                WriteXmlRow(w, ns, headers.ToArray());
                foreach (string[] row in table)
                {
                    WriteXmlRow(w, ns, row);
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();
            }
            return sb.ToString();
        }

        private static void WriteXmlRow(XmlWriter w, string ns, string[] values)
        {
            w.WriteStartElement("Row", ns);
            foreach (string v in values)
            {
                w.WriteStartElement("Cell", ns);
                w.WriteStartElement("Data", ns);
                w.WriteAttributeString("Type", ns, "String");
                w.WriteString(XmlSafe(v ?? string.Empty));
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private static string XmlSafe(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char ch in s)
            {
                sb.Append(ch < 32 && ch != '\t' && ch != '\n' && ch != '\r' ? ' ' : ch);
            }
            return sb.ToString();
        }

        private sealed class StringWriterUtf8 : StringWriter
        {
            public StringWriterUtf8(StringBuilder sb) : base(sb, CultureInfo.InvariantCulture) { }

            public override Encoding Encoding { get { return Encoding.UTF8; } }
        }

        /// <summary>A landscape A4 PDF of Courier text: a title line, the header line and one line per row (long lines wrap).</summary>
        internal static byte[] ToPdf(List<string> headers, List<string[]> table, string title)
        {
            // RadGrid's PDF export lays out the grid's rendered HTML as a table; this stub writes
            // only Courier text lines, padding each column to its longest value capped at 40
            // characters, so longer values shift the rest of that line.
            const int maxChars = 150;
            const int linesPerPage = 50;
            int[] widths = new int[headers.Count];
            for (int c = 0; c < headers.Count; c++)
            {
                widths[c] = Math.Min(40, (headers[c] ?? string.Empty).Length);
                foreach (string[] row in table)
                {
                    widths[c] = Math.Max(widths[c], Math.Min(40, (row[c] ?? string.Empty).Length));
                }
            }

            List<string> lines = new List<string>();
            if (!string.IsNullOrEmpty(title))
            {
                lines.Add(title);
                lines.Add(string.Empty);
            }
            AddPdfLines(lines, headers.ToArray(), widths, maxChars);
            lines.Add(new string('-', Math.Min(maxChars, Math.Max(1, SumWidths(widths)))));
            foreach (string[] row in table)
            {
                AddPdfLines(lines, row, widths, maxChars);
            }

            List<List<string>> pages = new List<List<string>>();
            for (int i = 0; i < lines.Count || pages.Count == 0; i += linesPerPage)
            {
                pages.Add(lines.GetRange(i, Math.Max(0, Math.Min(linesPerPage, lines.Count - i))));
            }

            MemoryStream ms = new MemoryStream();
            List<long> offsets = new List<long>();
            Action<string> write = s => { byte[] b = Encoding.GetEncoding(28591).GetBytes(s); ms.Write(b, 0, b.Length); };
            write("%PDF-1.4\n");
            int pageCount = pages.Count;
            // Objects: 1 catalog, 2 pages, 3 font, then for each page: page object, content stream.
            StringBuilder kids = new StringBuilder();
            for (int p = 0; p < pageCount; p++)
            {
                kids.Append(4 + p * 2).Append(" 0 R ");
            }
            offsets.Add(ms.Position);
            write("1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
            offsets.Add(ms.Position);
            write("2 0 obj\n<< /Type /Pages /Kids [" + kids.ToString().Trim() + "] /Count " + pageCount + " >>\nendobj\n");
            offsets.Add(ms.Position);
            write("3 0 obj\n<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>\nendobj\n");
            for (int p = 0; p < pageCount; p++)
            {
                int pageObj = 4 + p * 2;
                StringBuilder stream = new StringBuilder("BT /F1 8 Tf 10 TL 30 565 Td\n");
                foreach (string line in pages[p])
                {
                    stream.Append('(').Append(PdfEscape(line)).Append(") Tj T*\n");
                }
                stream.Append("ET\n");
                string body = stream.ToString();
                offsets.Add(ms.Position);
                write(pageObj + " 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 842 595] /Resources << /Font << /F1 3 0 R >> >> /Contents "
                      + (pageObj + 1) + " 0 R >>\nendobj\n");
                offsets.Add(ms.Position);
                write((pageObj + 1) + " 0 obj\n<< /Length " + Encoding.GetEncoding(28591).GetByteCount(body) + " >>\nstream\n" + body + "endstream\nendobj\n");
            }
            long xref = ms.Position;
            StringBuilder x = new StringBuilder();
            x.Append("xref\n0 ").Append(offsets.Count + 1).Append('\n').Append("0000000000 65535 f\r\n");
            foreach (long offset in offsets)
            {
                x.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n\r\n");
            }
            x.Append("trailer\n<< /Size ").Append(offsets.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            write(x.ToString());
            return ms.ToArray();
        }

        private static int SumWidths(int[] widths)
        {
            int sum = 0;
            foreach (int w in widths) sum += w + 2;
            return sum;
        }

        private static void AddPdfLines(List<string> lines, string[] values, int[] widths, int maxChars)
        {
            StringBuilder sb = new StringBuilder();
            for (int c = 0; c < values.Length; c++)
            {
                string v = (values[c] ?? string.Empty).Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');
                sb.Append(v.PadRight(widths[c])).Append("  ");
            }
            string line = sb.ToString().TrimEnd();
            do
            {
                lines.Add(line.Length > maxChars ? line.Substring(0, maxChars) : line);
                line = line.Length > maxChars ? "    " + line.Substring(maxChars) : string.Empty;
            }
            while (line.Length > 0);
        }

        private static string PdfEscape(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in s)
            {
                if (ch == '\\' || ch == '(' || ch == ')') sb.Append('\\').Append(ch);
                else if (ch < 32) sb.Append(' ');
                else if (ch > 255) sb.Append('?');
                else sb.Append(ch);
            }
            return sb.ToString();
        }
    }
}
