// Stand-in for the host tool's IO-driver SDK (ComSystem.IODriver.Library), which cannot be had here.
using System.Collections.Generic;

namespace ComSystem.IODriver.Library
{
	/// <summary>One node of the host's IO tree. Only the host (IodManagerBase) creates and links nodes.</summary>
	public class IOTreeNode
	{
		private readonly List<IOTreeNode> m_lstChildren = new List<IOTreeNode>();

		internal IOTreeNode(IONodeData data, IOTreeNode parent)
		{
			Data = data;
			Parent = parent;
		}

		public IONodeData Data { get; internal set; }
		internal IOTreeNode Parent { get; private set; }
		public List<IOTreeNode> Children { get { return m_lstChildren; } }

		/// <summary>The data from the root down to this node; entry n is the data of level n.</summary>
		public IONodeData[] ChainOfData
		{
			get
			{
				List<IONodeData> chain = new List<IONodeData>();
				for (IOTreeNode node = this; node != null; node = node.Parent)
				{
					chain.Insert(0, node.Data);
				}
				return chain.ToArray();
			}
		}

		/// <summary>The first child whose data has this ID, or null.</summary>
		public IOTreeNode FindChild(int id)
		{
			return m_lstChildren.Find(child => child.Data.ID == id);
		}
	}
}
