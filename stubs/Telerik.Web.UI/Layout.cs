// Stand-ins for Telerik's layout and decoration controls (Telerik.Web.UI): RadFormDecorator,
// RadScriptBlock, RadSplitter, RadPane, RadSplitBar, RadDockZone and RadDock. Written from the
// controls 003_LanreVik's designer files declare: plain containers that render their children.
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>Restyles form elements in Telerik; renders nothing here.</summary>
    public class RadFormDecorator : WebControl
    {
        protected override void Render(HtmlTextWriter writer)
        {
        }
    }

    /// <summary>A block of script (with &lt;%= %&gt; expressions) rendered as written.</summary>
    public class RadScriptBlock : Control
    {
    }

    /// <summary>Lays its panes side by side (or stacked when Orientation is Horizontal).</summary>
    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadSplitter : WebControl
    {
        public Orientation Orientation { get; set; } = Orientation.Vertical;

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute("display", "flex");
            writer.AddStyleAttribute("flex-direction", Orientation == Orientation.Horizontal ? "column" : "row");
            base.AddAttributesToRender(writer);
        }
    }

    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadPane : WebControl
    {
        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute("overflow", "auto");
            if (Width.IsEmpty)
            {
                writer.AddStyleAttribute("flex", "1 1 auto");
            }
            base.AddAttributesToRender(writer);
        }
    }

    public class RadSplitBar : WebControl
    {
        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute("flex", "0 0 4px");
            writer.AddStyleAttribute("background", "#ccc");
            base.AddAttributesToRender(writer);
        }
    }

    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadDockZone : WebControl
    {
        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }
    }

    /// <summary>A titled box; its content is written directly inside the tag.</summary>
    [ParseChildren(false)]
    [PersistChildren(true)]
    public class RadDock : WebControl
    {
        public string Title { get; set; }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute("border", "1px solid #999");
            writer.AddStyleAttribute("margin", "4px 0");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(Title))
            {
                writer.Write("<div class=\"rdTitle\" style=\"font-weight:bold;background:#eee;padding:2px 4px\">"
                    + HttpUtility.HtmlEncode(Title) + "</div>");
            }
            writer.Write("<div class=\"rdContent\" style=\"padding:4px\">");
            base.RenderContents(writer);
            writer.Write("</div>");
        }
    }
}
