// Stand-ins for Telerik's RadWindowManager and RadWindow (Telerik.Web.UI). Written from what
// 003_LanreVik's pages need: a window is a hidden box holding an <iframe>. Script on the page:
// radopen(url, name) opens the named window (or a spare one) and returns it; a page shown inside
// a window reaches it as window.frameElement.radWindow (what GetRadWindow() looks for), and
// close(argument) hides it and calls the function named by OnClientClose with
// (window, { get_argument() }).
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadWindow : ControlItem
    {
        public RadWindow()
        {
            Width = Unit.Pixel(600);
            Height = Unit.Pixel(400);
        }

        public string NavigateUrl { get; set; }

        public string Title { get; set; }

        /// <summary>Opens the window when this response loads (not kept for later postbacks).</summary>
        public bool VisibleOnPageLoad { get; set; }

        /// <summary>
        /// Modal is stored but used nowhere in rendering or script, so no overlay blocks the page
        /// as it does for a modal Telerik window.
        /// </summary>
        public bool Modal { get; set; }

        /// <summary>Name of a script function called as f(window, args) when the window closes.</summary>
        public string OnClientClose { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            string url = string.IsNullOrEmpty(NavigateUrl) ? string.Empty : ResolveClientUrl(NavigateUrl);
            writer.Write("<div id=\"" + ClientID + "\" class=\"RadWindow\" data-rw=\"1\"");
            writer.Write(" data-url=\"" + HttpUtility.HtmlAttributeEncode(url) + "\"");
            writer.Write(" data-visible=\"" + (VisibleOnPageLoad ? "1" : "0") + "\"");
            if (!string.IsNullOrEmpty(OnClientClose))
            {
                writer.Write(" data-onclientclose=\"" + HttpUtility.HtmlAttributeEncode(OnClientClose) + "\"");
            }
            writer.Write(" style=\"display:none;position:fixed;top:40px;left:50%;transform:translateX(-50%);z-index:3000;background:#fff;border:1px solid #666;box-shadow:0 2px 8px #888;"
                + "width:" + Width.ToString() + ";height:" + Height.ToString() + "\">");
            writer.Write("<div class=\"rwTitle\" style=\"background:#eee;padding:2px 4px;height:20px\"><span>" + HttpUtility.HtmlEncode(Title ?? string.Empty)
                + "</span><a href=\"#\" style=\"float:right\" onclick=\"document.getElementById('" + ClientID + "').radWindow.close();return false;\">&#x2715;</a></div>");
            writer.Write("<iframe name=\"" + HttpUtility.HtmlAttributeEncode(ID ?? ClientID) + "\" src=\"about:blank\" style=\"border:0;width:100%;height:calc(100% - 24px)\"></iframe></div>");
        }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadWindowManager : WebControl, INamingContainer
    {
        private readonly ControlItemCollection<RadWindow> windows;

        public RadWindowManager()
        {
            windows = new ControlItemCollection<RadWindow>(this, true, "w");
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlItemCollection<RadWindow> Windows { get { return windows; } }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // A spare window for radopen(url) calls that name no declared window.
            if (FindControl("spare") == null)
            {
                // Every radopen with no name or an unknown name shares this one window, so a
                // second such call replaces the first's page; Telerik's manager opens a new window
                // instead.
                RadWindow spare = new RadWindow();
                spare.ID = "spare";
                Controls.Add(spare);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            EnsureChildControls();
            base.OnPreRender(e);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);
            StringBuilder map = new StringBuilder("{");
            foreach (Control c in Controls)
            {
                RadWindow w = c as RadWindow;
                if (w != null)
                {
                    if (map.Length > 1) map.Append(',');
                    map.Append(HttpUtility.JavaScriptStringEncode(w.ID ?? string.Empty, true)).Append(':')
                       .Append(HttpUtility.JavaScriptStringEncode(w.ClientID, true));
                }
            }
            map.Append('}');
            // center() does nothing and the box stays fixed near the top, unlike Telerik's
            // windows, which center() positions in the viewport and which the user can move and
            // resize.
            writer.Write("<script type=\"text/javascript\">(function(){var map=" + map + ";"
                + "function wire(d){if(d.radWindow)return d.radWindow;var f=d.getElementsByTagName('iframe')[0];"
                + "var w={show:function(){d.style.display='block';},"
                + "close:function(a){d.style.display='none';var h=d.getAttribute('data-onclientclose');"
                + "if(h&&typeof window[h]==='function'){window[h](w,{get_argument:function(){return a;}});}},"
                + "setUrl:function(u){f.src=u;},setSize:function(x,y){d.style.width=x+'px';d.style.height=y+'px';},"
                + "center:function(){},get_contentFrame:function(){return f;},get_name:function(){return f.name;}};"
                + "d.radWindow=w;f.radWindow=w;return w;}"
                + "window.radopen=function(url,name){var id=(name&&map[name])?map[name]:map['spare'];var d=document.getElementById(id);"
                + "var w=wire(d);if(url){w.setUrl(url);}else if(d.getAttribute('data-url')){w.setUrl(d.getAttribute('data-url'));}w.show();return w;};"
                + "window.GetRadWindowManager=function(){return {open:window.radopen,getWindowByName:function(n){var d=document.getElementById(map[n]);return d?wire(d):null;}};};"
                + "var start=function(){for(var k in map){var d=document.getElementById(map[k]);if(!d)continue;var w=wire(d);"
                + "if(d.getAttribute('data-visible')==='1'){if(d.getAttribute('data-url'))w.setUrl(d.getAttribute('data-url'));w.show();}}};"
                + "if(document.readyState==='loading'){document.addEventListener('DOMContentLoaded',start);}else{start();}"
                + "})();</script>");
        }
    }
}
