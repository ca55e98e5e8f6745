// Stand-in for Telerik's RadTreeView web control (not available here), with only what WebCtrl's
// UCTreeViewRad calls. It renders its nodes as nested lists that open and close in the browser
// (RadTreeView.js), keeps them in view state, posts back the selected and the open nodes in two
// hidden inputs, raises NodeExpand when a ServerSide node is opened, calls the BeforeClientClick
// function before acting on a click, and makes a script object named after its ClientID.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	public class RadTreeView : WebControl, IPostBackDataHandler, IPostBackEventHandler
	{
		public delegate void RadTreeViewEventHandler(object o, RadTreeNodeEventArgs e);

		/// <summary>Raised by the postback of a ServerSide node opened in the browser.</summary>
		public event RadTreeViewEventHandler NodeExpand;

		/// <summary>Name of the script function called with the client node before a click acts.</summary>
		public string BeforeClientClick = "";

		public readonly RadTreeNodeCollection Nodes = new RadTreeNodeCollection(null);

		static string clientScript;

		public RadTreeView() : base(HtmlTextWriterTag.Div)
		{
		}

		public void AddNode(RadTreeNode node)
		{
			Nodes.Add(node);
		}

		public RadTreeNode SelectedNode
		{
			get { return Find(Nodes, null, true); }
		}

		public RadTreeNode FindNodeByValue(string value)
		{
			return Find(Nodes, value, false);
		}

		static RadTreeNode Find(RadTreeNodeCollection nodes, string value, bool selected)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				if (selected ? nodes[i].Selected : nodes[i].Value == value)
					return nodes[i];
				RadTreeNode node = Find(nodes[i].Nodes, value, selected);
				if (node != null)
					return node;
			}
			return null;
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			Page.ClientScript.GetPostBackEventReference(this, "");
			if (clientScript == null)
				clientScript = "<style type=\"text/css\">" + Resource("RadTreeView.css") + "</style>\n<script type=\"text/javascript\">\n" + Resource("RadTreeView.js") + "</script>\n";
			Page.ClientScript.RegisterClientScriptBlock(typeof(RadTreeView), "RadTreeView", clientScript);
		}

		static string Resource(string name)
		{
			using (StreamReader reader = new StreamReader(typeof(RadTreeView).Assembly.GetManifestResourceStream("Telerik.WebControls." + name)))
				return reader.ReadToEnd();
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadTreeView");
			base.Render(writer);
			writer.Write("<script type=\"text/javascript\">window[\"" + ClientID + "\"] = new RadTreeView(\"" + ClientID + "\", \"" + UniqueID + "\", \"" + BeforeClientClick + "\");</script>");
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			RadTreeNode selected = SelectedNode;
			List<string> expanded = new List<string>();
			Expanded(Nodes, expanded);
			writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "\" id=\"" + ClientID + "_Selected\" value=\"" + HttpUtility.HtmlAttributeEncode(selected == null ? "" : selected.Value) + "\" />");
			writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "_Expanded\" id=\"" + ClientID + "_Expanded\" value=\"" + HttpUtility.HtmlAttributeEncode(string.Join(",", expanded.ToArray())) + "\" />");
			RenderNodes(writer, Nodes, true);
		}

		static void Expanded(RadTreeNodeCollection nodes, List<string> values)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i].Expanded)
					values.Add(Uri.EscapeDataString(nodes[i].Value));
				Expanded(nodes[i].Nodes, values);
			}
		}

		/// <summary>
		/// One li per node: its toggle (rtPlus, rtMinus or rtLeaf), its text (rtIn, rtSelected) and
		/// its children's ul, hidden while it is closed. A ServerSide node shows a toggle even
		/// before its children are loaded.
		/// </summary>
		static void RenderNodes(HtmlTextWriter writer, RadTreeNodeCollection nodes, bool open)
		{
			writer.Write(open ? "<ul>" : "<ul style=\"display:none\">");
			for (int i = 0; i < nodes.Count; i++)
			{
				RadTreeNode node = nodes[i];
				bool parent = node.Nodes.Count > 0 || node.ExpandMode == ExpandMode.ServerSide;
				writer.Write("<li data-value=\"" + HttpUtility.HtmlAttributeEncode(node.Value) + "\" data-category=\"" + HttpUtility.HtmlAttributeEncode(node.Category) + "\" data-mode=\"" + node.ExpandMode + "\">");
				writer.Write("<span class=\"" + (!parent ? "rtLeaf" : node.Expanded ? "rtMinus" : "rtPlus") + "\"></span>");
				writer.Write("<span class=\"" + (node.Selected ? "rtIn rtSelected" : "rtIn") + "\">" + HttpUtility.HtmlEncode(node.Text) + "</span>");
				if (node.Nodes.Count > 0)
					RenderNodes(writer, node.Nodes, node.Expanded);
				writer.Write("</li>");
			}
			writer.Write("</ul>");
		}

		protected override object SaveViewState()
		{
			return new Pair(base.SaveViewState(), SaveNodes(Nodes));
		}

		static object[] SaveNodes(RadTreeNodeCollection nodes)
		{
			object[] state = new object[nodes.Count];
			for (int i = 0; i < nodes.Count; i++)
			{
				RadTreeNode node = nodes[i];
				state[i] = new object[] { node.Text, node.Value, node.Category, node.Expanded, node.Selected, (int)node.ExpandMode, SaveNodes(node.Nodes) };
			}
			return state;
		}

		protected override void LoadViewState(object savedState)
		{
			Pair state = (Pair)savedState;
			base.LoadViewState(state.First);
			Nodes.Clear();
			LoadNodes(Nodes, (object[])state.Second);
		}

		static void LoadNodes(RadTreeNodeCollection nodes, object[] state)
		{
			foreach (object[] item in state)
			{
				RadTreeNode node = new RadTreeNode((string)item[0]);
				node.Value = (string)item[1];
				node.Category = (string)item[2];
				node.Expanded = (bool)item[3];
				node.Selected = (bool)item[4];
				node.ExpandMode = (ExpandMode)(int)item[5];
				nodes.Add(node);
				LoadNodes(node.Nodes, (object[])item[6]);
			}
		}

		/// <summary>Takes the selected node and the open nodes as the browser left them.</summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			List<string> expanded = new List<string>();
			foreach (string value in (postCollection[postDataKey + "_Expanded"] ?? "").Split(','))
				if (value != "")
					expanded.Add(Uri.UnescapeDataString(value));
			ApplyState(Nodes, postCollection[postDataKey], expanded);
			return false;
		}

		static void ApplyState(RadTreeNodeCollection nodes, string selected, List<string> expanded)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				nodes[i].Selected = nodes[i].Value == selected;
				nodes[i].Expanded = expanded.Contains(nodes[i].Value);
				ApplyState(nodes[i].Nodes, selected, expanded);
			}
		}

		public void RaisePostDataChangedEvent()
		{
		}

		/// <summary>The argument is the value of the ServerSide node opened in the browser.</summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			RadTreeNode node = FindNodeByValue(eventArgument);
			if (node != null && NodeExpand != null)
				NodeExpand(this, new RadTreeNodeEventArgs(node));
		}
	}
}
