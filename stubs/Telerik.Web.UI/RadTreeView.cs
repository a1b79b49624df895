// Stand-in for Telerik's RadTreeView and RadTreeNode (Telerik.Web.UI). Written from
// 003_LanreVik's calls: nested lists with optional check boxes; the whole tree is kept in view
// state; a node whose ExpandMode is ServerSide or ServerSideCallBack shows a "+" link that posts
// back and raises NodeExpand (for ServerSideCallBack the node is handed over without children,
// as a callback would deliver it), after which the node stays expanded in the browser.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum TreeNodeExpandMode
    {
        ClientSide,
        ServerSide,
        ServerSideCallBack,
        WebService
    }

    public class RadTreeNodeEventArgs : EventArgs
    {
        public RadTreeNodeEventArgs(RadTreeNode node) { Node = node; }

        public RadTreeNode Node { get; private set; }
    }

    public delegate void RadTreeViewEventHandler(object sender, RadTreeNodeEventArgs e);

    public class RadTreeNode : ControlItem
    {
        private readonly RadTreeNodeCollection nodes;

        public RadTreeNode()
        {
            nodes = new RadTreeNodeCollection(this);
            Checkable = true;
        }

        public RadTreeNode(string text) : this() { Text = text; }

        public RadTreeNode(string text, string value) : this()
        {
            Text = text;
            Value = value;
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadTreeNodeCollection Nodes { get { return nodes; } }

        public string ImageUrl { get; set; }

        public bool Checkable { get; set; }

        public bool Checked { get; set; }

        public bool Expanded { get; set; }

        public TreeNodeExpandMode ExpandMode { get; set; }

        public RadTreeNode ParentNode { get { return Owner as RadTreeNode; } }

        internal object[] ToState()
        {
            List<object[]> children = new List<object[]>();
            foreach (RadTreeNode child in nodes)
            {
                children.Add(child.ToState());
            }
            return new object[] { Text, Value, ToolTip, ImageUrl, Checkable, Checked, Expanded, (int)ExpandMode, children.ToArray() };
        }

        internal static RadTreeNode FromState(object[] state)
        {
            RadTreeNode node = new RadTreeNode((string)state[0], (string)state[1]);
            node.ToolTip = (string)state[2];
            node.ImageUrl = (string)state[3];
            node.Checkable = (bool)state[4];
            node.Checked = (bool)state[5];
            node.Expanded = (bool)state[6];
            node.ExpandMode = (TreeNodeExpandMode)(int)state[7];
            foreach (object[] child in (object[][])state[8])
            {
                node.Nodes.Add(FromState(child));
            }
            return node;
        }
    }

    public class RadTreeNodeCollection : ControlItemCollection<RadTreeNode>
    {
        internal RadTreeNodeCollection(Control owner) : base(owner, false, "n") { }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class RadTreeView : WebControl, IPostBackDataHandler, IPostBackEventHandler
    {
        private readonly RadTreeNodeCollection nodes;

        public RadTreeView()
        {
            nodes = new RadTreeNodeCollection(this);
        }

        public event RadTreeViewEventHandler NodeExpand;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadTreeNodeCollection Nodes { get { return nodes; } }

        public bool CheckBoxes { get; set; }

        public IList<RadTreeNode> CheckedNodes
        {
            get
            {
                List<RadTreeNode> list = new List<RadTreeNode>();
                foreach (RadTreeNode node in AllNodes())
                {
                    if (node.Checked)
                    {
                        list.Add(node);
                    }
                }
                return list;
            }
        }

        private IEnumerable<KeyValuePair<string, RadTreeNode>> NodesWithPaths(RadTreeNodeCollection list, string prefix)
        {
            for (int i = 0; i < list.Count; i++)
            {
                string path = prefix + i;
                yield return new KeyValuePair<string, RadTreeNode>(path, list[i]);
                foreach (KeyValuePair<string, RadTreeNode> pair in NodesWithPaths(list[i].Nodes, path + "_"))
                {
                    yield return pair;
                }
            }
        }

        private IEnumerable<RadTreeNode> AllNodes()
        {
            foreach (KeyValuePair<string, RadTreeNode> pair in NodesWithPaths(nodes, string.Empty))
            {
                yield return pair.Value;
            }
        }

        private RadTreeNode FindByPath(string path)
        {
            foreach (KeyValuePair<string, RadTreeNode> pair in NodesWithPaths(nodes, string.Empty))
            {
                if (pair.Key == path)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null)
            {
                Page.RegisterRequiresPostBack(this);
                Page.ClientScript.GetPostBackEventReference(this, string.Empty);
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderNodes(writer, nodes, string.Empty);
        }

        private void RenderNodes(HtmlTextWriter writer, RadTreeNodeCollection list, string prefix)
        {
            writer.Write("<ul style=\"list-style:none;padding-left:16px;margin:0\">");
            for (int i = 0; i < list.Count; i++)
            {
                RadTreeNode node = list[i];
                string path = prefix + i;
                writer.Write("<li>");
                bool serverExpand = node.ExpandMode == TreeNodeExpandMode.ServerSide || node.ExpandMode == TreeNodeExpandMode.ServerSideCallBack;
                if (serverExpand && !node.Expanded)
                {
                    writer.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackClientHyperlink(this, "expand:" + path))
                        + "\" style=\"text-decoration:none\">[+]</a> ");
                }
                else if (node.Nodes.Count > 0)
                {
                    // The [-] mark is plain text, so a node cannot be collapsed here, while
                    // Telerik's tree view expands and collapses client-side nodes in the browser.
                    writer.Write("<span>[-]</span> ");
                }
                if (CheckBoxes && node.Checkable)
                {
                    writer.Write("<input type=\"checkbox\" name=\"" + HttpUtility.HtmlAttributeEncode(UniqueID) + "\" value=\"" + path + "\""
                        + (node.Checked ? " checked=\"checked\"" : string.Empty) + " /> ");
                }
                if (!string.IsNullOrEmpty(node.ImageUrl))
                {
                    writer.Write("<img src=\"" + HttpUtility.HtmlAttributeEncode(ResolveClientUrl(node.ImageUrl)) + "\" alt=\"\" /> ");
                }
                writer.Write("<span" + (string.IsNullOrEmpty(node.ToolTip) ? string.Empty : " title=\"" + HttpUtility.HtmlAttributeEncode(node.ToolTip) + "\"")
                    + ">" + HttpUtility.HtmlEncode(node.Text) + "</span>");
                // Children of a ClientSide node are written out even when Expanded is false,
                // whereas Telerik keeps a collapsed node's children hidden until it is expanded.
                if (node.Nodes.Count > 0 && (node.Expanded || !serverExpand))
                {
                    RenderNodes(writer, node.Nodes, path + "_");
                }
                writer.Write("</li>");
            }
            writer.Write("</ul>");
        }

        protected override object SaveViewState()
        {
            List<object[]> list = new List<object[]>();
            foreach (RadTreeNode node in nodes)
            {
                list.Add(node.ToState());
            }
            return new Pair(base.SaveViewState(), list.ToArray());
        }

        protected override void LoadViewState(object savedState)
        {
            Pair pair = savedState as Pair;
            if (pair == null)
            {
                base.LoadViewState(savedState);
                return;
            }
            base.LoadViewState(pair.First);
            object[][] list = pair.Second as object[][];
            if (list != null)
            {
                nodes.Clear();
                foreach (object[] state in list)
                {
                    nodes.Add(RadTreeNode.FromState(state));
                }
            }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (!CheckBoxes)
            {
                return false;
            }
            HashSet<string> checkedPaths = new HashSet<string>(postCollection.GetValues(postDataKey) ?? new string[0]);
            foreach (KeyValuePair<string, RadTreeNode> pair in NodesWithPaths(nodes, string.Empty))
            {
                if (pair.Value.Checkable)
                {
                    pair.Value.Checked = checkedPaths.Contains(pair.Key);
                }
            }
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument == null || !eventArgument.StartsWith("expand:", StringComparison.Ordinal))
            {
                return;
            }
            RadTreeNode node = FindByPath(eventArgument.Substring("expand:".Length));
            if (node == null || node.Expanded)
            {
                return;
            }
            if (node.ExpandMode == TreeNodeExpandMode.ServerSideCallBack)
            {
                node.Nodes.Clear();
            }
            RadTreeViewEventHandler handler = NodeExpand;
            if (handler != null)
            {
                handler(this, new RadTreeNodeEventArgs(node));
            }
            node.Expanded = true;
            node.ExpandMode = TreeNodeExpandMode.ClientSide;
        }
    }
}
