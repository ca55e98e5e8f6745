// Stand-in for the node types of Telerik's RadTreeView (not available here): a node with its text,
// value, category, expand state and children, the node list, the event arguments and ExpandMode,
// as far as WebCtrl's UCTreeViewRad uses them.
using System;
using System.Collections.Generic;

namespace Telerik.WebControls
{
	/// <summary>How a node opens: in the browser, or by a postback that raises NodeExpand.</summary>
	public enum ExpandMode
	{
		ClientSide,
		ServerSide
	}

	public class RadTreeNode
	{
		public string Text;
		public string Value = "";
		public string Category = "";
		public bool Expanded;
		public bool Selected;
		public ExpandMode ExpandMode = ExpandMode.ClientSide;
		public RadTreeNode Parent;
		public readonly RadTreeNodeCollection Nodes;

		public RadTreeNode(string text)
		{
			Text = text;
			Nodes = new RadTreeNodeCollection(this);
		}

		public void AddNode(RadTreeNode node)
		{
			Nodes.Add(node);
		}
	}

	/// <summary>The children of a node, or the top nodes of a tree (Parent null).</summary>
	public class RadTreeNodeCollection
	{
		readonly RadTreeNode owner;
		readonly List<RadTreeNode> list = new List<RadTreeNode>();

		internal RadTreeNodeCollection(RadTreeNode owner)
		{
			this.owner = owner;
		}

		public int Count
		{
			get { return list.Count; }
		}

		public RadTreeNode this[int index]
		{
			get { return list[index]; }
		}

		public void Add(RadTreeNode node)
		{
			node.Parent = owner;
			list.Add(node);
		}

		public void Clear()
		{
			list.Clear();
		}
	}

	public class RadTreeNodeEventArgs : EventArgs
	{
		public readonly RadTreeNode NodeClicked;

		public RadTreeNodeEventArgs(RadTreeNode node)
		{
			NodeClicked = node;
		}
	}
}
