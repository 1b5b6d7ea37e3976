/*
 * Builds a WinForms tree of catalog devices grouped in four levels: vendor number, then product
 * number, then revision number, then catalog key. StartGenerateTree creates a new root branch,
 * sorts a copy of the device list by time stamp and passes each device to Classify, which walks or
 * creates one branch per level and ends in a leaf. Each tree item stores itself in its
 * TreeNode.Tag, and each leaf stores itself in its device's _pTag, so later calls can go from a
 * device or a node back to its item. StartGenerateTree must run before AddItem, because m_Root is
 * only set there. Removing an item also removes every branch above it that is left empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

namespace norlatia.CatalogManager
{
	public class CatalogTreeOrganizer
	{
		/// <summary>
		/// Compares one fixed device with others on a single reflected property, using
		/// object.Equals so boxed numbers compare by value.
		/// </summary>
		private class DeviceCompare
		{
			System.Reflection.PropertyInfo m_Prop;
			CatalogDevice m_CompareWith;
			public bool Compare(CatalogDevice pDevice)
			{
				object L_CompareThis = this.m_Prop.GetValue(pDevice, null);
				object L_CompareTo = this.m_Prop.GetValue(this.m_CompareWith, null);

				return L_CompareThis.Equals(L_CompareTo);
			}

			public DeviceCompare(CatalogDevice pCompareWith,System.Reflection.PropertyInfo pProp)
			{
				this.m_CompareWith = pCompareWith;
				this.m_Prop = pProp;
			}
		}

		/// <summary>
		/// Index 0 is the branch template and index 1 the leaf template; each new node is a clone,
		/// so the templates themselves are never added to the tree.
		/// </summary>
		private TreeNode[] m_aryTemplates;
		/// <summary>
		/// The order of this array sets the tree levels. Classify indexes it by level, and the
		/// cases 0 to 3 in CreateLevel must follow the same order. With four entries, level 3 is
		/// the last one and produces a leaf, which ends the recursion.
		/// </summary>
		readonly System.Reflection.PropertyInfo[] m_Props = new System.Reflection.PropertyInfo[]{typeof(CatalogDevice).GetProperty("dwVendorNumber"),
					typeof(CatalogDevice).GetProperty("dwProductNumber"),
					typeof(CatalogDevice).GetProperty("dwRevisionNumber"),
					typeof(CatalogDevice).GetProperty("bstrDeviceCatalogKey"),
					};

		/// <summary>
		/// Null until StartGenerateTree runs; each call to that method replaces it, so the previous
		/// tree is dropped.
		/// </summary>
		private DeviceTreeBranch m_Root;

		System.Windows.Forms.ImageList m_List;

		public CatalogTreeOrganizer(TreeNode pBranch,TreeNode pLeaf,System.Windows.Forms.ImageList pList)
		{
			m_List = pList;
			this.m_aryTemplates = new TreeNode[]{pBranch,pLeaf};
		}

		//! Update Key of the TreeItem.
		public void UpdateItem(CatalogDevice pDevice)
		{
			// Only leaves are re-keyed. If the image list has no image for the new key, the node
			// keeps its old image key.
			if (pDevice._pTag is DeviceTreeLeaf)
			{
				DeviceTreeLeaf leaf = pDevice._pTag as DeviceTreeLeaf;

				// Moves the leaf under the new key in its parent's sorted list and renames its
				// node.
				leaf.UpdateKey(pDevice.bstrDeviceCatalogKey);

				if (m_List.Images.ContainsKey(pDevice.bstrDeviceCatalogKey))
				{
					leaf._pTreeNode.SelectedImageKey = leaf._pTreeNode.ImageKey = pDevice.bstrDeviceCatalogKey;
				}
			}
		}

		//! Add NEW Item to the Tree
		public void AddItem(CatalogDevice pDevice)
		{
			// Classification always starts at level 0 under the root.
			this.Classify(this.m_Root, pDevice, 0);
		}

		//! Select specified item
		public void SelectItem(CatalogDevice pDevice)
		{
			// Only devices that were placed as leaves have an item in _pTag. The node must belong
			// to a TreeView for the selection to be set.
			if (pDevice._pTag is DeviceTreeItem)
			{
				DeviceTreeItem pItem = pDevice._pTag as DeviceTreeItem;
				pItem._pTreeNode.TreeView.SelectedNode = pItem._pTreeNode;
			}
		}

		//! Delete Item.
		public void DeleteItem(CatalogDevice pDevice)
		{
			if (pDevice._pTag is DeviceTreeItem)
			{
				DeviceTreeItem item = pDevice._pTag as DeviceTreeItem;
				// The root has no parent, so it is kept and its top-level children are removed
				// instead.
				if (item == this.m_Root)
				{
					foreach (KeyValuePair<object, DeviceTreeItem> pair in this.m_Root._slstChildren)
					{
						pair.Value.RemoveSelf();
					}
				}
				else
				{
					// RemoveSelf also removes each ancestor branch that this removal leaves empty.
					item.RemoveSelf();
				}
			}
		}

		public TreeNode GetSelectedTreeNode(CatalogDevice pDevice)
		{
			// Assumes the device was placed as a leaf; any other _pTag makes the cast throw.
			return ((DeviceTreeLeaf)pDevice._pTag)._pTreeNode;

		}

		/// <summary>
		/// Keeps the item's own flag in step with the node's check box; GetCheck reads the stored
		/// flag, not the node.
		/// </summary>
		public void SetCheck(TreeNode pNode,bool bNewState)
		{
			DeviceTreeItem item = pNode.Tag as DeviceTreeItem;
			item.m_bChecked = bNewState;
			pNode.Checked = bNewState;

		}

		public bool GetCheck(TreeNode pNode)
		{
			DeviceTreeItem item = pNode.Tag as DeviceTreeItem;
			return item.m_bChecked;
		}

		//! Get all selected Devices.
		public List<CatalogDevice> GetSelectedDevices(TreeNode pNode)
		{
			// A leaf yields a one-element list. A branch yields a new list of every device in the
			// leaves beneath it, collected depth-first in key order.
			if (pNode.Tag is DeviceTreeLeaf)
			{
				return new List<CatalogDevice>() { ((DeviceTreeLeaf)pNode.Tag)._Device };
			}
			else
			{
				return ((DeviceTreeBranch)pNode.Tag)._lstDevicesInThisCategory;
			}
		}

		public CatalogDevice GetDevice(TreeNode pNode)
		{
			if (pNode.Tag is DeviceTreeLeaf)
			{
				return ((DeviceTreeLeaf)pNode.Tag)._Device;
			}

			// Branches have no single device, so they return null.
			return null;
		}

		//! Begin filling up the treeview.
		public TreeNode StartGenerateTree(List<CatalogDevice> pDevices)
		{
			m_Root = new DeviceTreeBranch(this.m_aryTemplates[0]);

			//! First resort the list. by Time Stamp.
			//By doing this, the TreeView list will correctly display the unknown devices at first.
			List<CatalogDevice> L_Devices = new List<CatalogDevice>(pDevices);
			// Sorts a copy, so the caller's list order is left unchanged.
			L_Devices.Sort(new Comparison<CatalogDevice>(this.XDSTimeCompare));

			//! Start Sorting.
			foreach (CatalogDevice dv in L_Devices)
			{
				this.AddItem(dv);
			}

			return m_Root._pTreeNode;
		}

		int XDSTimeCompare(CatalogDevice x,CatalogDevice y)
		{
			// Ascending order: devices with earlier time stamps are classified first.
			return x._pXDS_TimeStamp.CompareTo(y._pXDS_TimeStamp);
		}

		/// <summary>
		/// The first device that brings a new value at a level supplies that node's display text.
		/// Example: two devices with the same vendor and product but revisions 1 and 2 share the
		/// vendor and product branches and get separate revision branches. A second device with an
		/// already present catalog key under the same revision gets no leaf of its own.
		/// </summary>
		void Classify(DeviceTreeBranch pParent, CatalogDevice pDevice, int iLevel)
		{
			object Value = this.m_Props[iLevel].GetValue(pDevice, null);

			if (!pParent.ContainsKey(Value))
			{
				DeviceTreeItem item = this.CreateLevel(pParent, pDevice, iLevel, Value);
				pParent.Add(Value, item);
			}

			//! Go To next Level.
			DeviceTreeItem NextLevel = pParent.GetItem(Value);
			if (NextLevel is DeviceTreeBranch)
			{
				// Increments the level before the call, so the child is classified on the next
				// property in m_Props.
				this.Classify(NextLevel as DeviceTreeBranch, pDevice, ++iLevel);
			}
		}


		/// <summary>
		/// Base of every tree item. It holds its key in the parent's sorted list, its level, its
		/// parent and its TreeNode. The constructor sets the node's Tag back to the item, so a node
		/// can be traced back to its item.
		/// </summary>
		abstract class DeviceTreeItem
		{
			public bool m_bChecked;

			protected object m_pKey;
			protected int m_iLevel;
			protected DeviceTreeBranch m_pParent;

			protected TreeNode m_pTreeViewNode;

			public object _pKey { get { return m_pKey; } }


			public TreeNode _pTreeNode { get { return m_pTreeViewNode; } }

			/// <summary>
			/// Used by the root constructor, which sets the fields itself and leaves the parent and
			/// key null.
			/// </summary>
			protected DeviceTreeItem()
			{
			}


			protected DeviceTreeItem(int iLevel, TreeNode pTreeNode, object pKey,DeviceTreeBranch pParent)
			{
				m_pParent = pParent;
				m_pKey = pKey;

				m_iLevel = iLevel;

				m_pTreeViewNode = pTreeNode;
				if (m_pTreeViewNode != null)
				{
					m_pTreeViewNode.Tag = this;
				}
			}

			/// <summary>
			/// Walks upward: it detaches this item, then removes the parent if the parent now has
			/// no children, and so on. Example: deleting the only leaf under a revision removes the
			/// revision, product and vendor branches in turn if each becomes empty. It stops at the
			/// root, whose parent is null.
			/// </summary>
			public void RemoveSelf()
			{
				if (m_pParent != null)
				{
					m_pParent.Remove(this);
					if (!m_pParent.HasChild())
					{
						m_pParent.RemoveSelf();
					}
				}
			}
		}

		//! Leaf item representing device.
		class DeviceTreeLeaf : DeviceTreeItem
		{
			private CatalogDevice m_Device;

			public CatalogDevice _Device { get { return m_Device; } }

			/// <summary>
			/// Setting the device's _pTag here is what lets UpdateItem, SelectItem and DeleteItem
			/// find the leaf from a device.
			/// </summary>
			public DeviceTreeLeaf(DeviceTreeBranch pParent, CatalogDevice pDevice, int iLevel, TreeNode pTreeNode, object pKey) : base(iLevel, pTreeNode,pKey,pParent)
			{
				this.m_Device = pDevice;
				this.m_Device._pTag = this;
			}

			/// <summary>
			/// The leaf must be removed before its key changes, because Remove looks it up by the
			/// current _pKey. Re-adding appends the node at the end of the parent's Nodes. If a
			/// sibling already has the new key, SortedList.Add throws after the leaf has already
			/// been removed.
			/// </summary>
			public void UpdateKey(string strNewKey)
			{
				//! Reflect the New Key.
				m_pParent.Remove(this);
				m_pKey = strNewKey;
				m_pParent.Add(m_pKey, this);

				//! Update device Text.
				m_pTreeViewNode.Text = strNewKey;
			}
		}

		class DeviceTreeBranch : DeviceTreeItem
		{
			public SortedList<object, DeviceTreeItem> _slstChildren { get { return this.m_slstChild; } }

			List<CatalogDevice> m_lstDevicesInThisCategory = new List<CatalogDevice>();

			/// <summary>
			/// Keys at one level share a type: uint at levels 0 to 2 and string at level 3.
			/// SortedList needs that so it can compare them with the default comparer.
			/// </summary>
			SortedList<object, DeviceTreeItem> m_slstChild = new SortedList<object, DeviceTreeItem>();

			public List<CatalogDevice> _lstDevicesInThisCategory
			{
				get
				{
					// Built fresh from the children on every read, so callers may change the
					// returned list freely.
					var L_lst = new List<CatalogDevice>();

					this.AddChildren(this, L_lst);
					return L_lst;
				}
			}

			void AddChildren(DeviceTreeBranch pParent, List<CatalogDevice> pDevices)
			{
				foreach (KeyValuePair<object, DeviceTreeItem> pair in pParent.m_slstChild)
				{
					if (pair.Value is DeviceTreeBranch)
					{
						AddChildren(pair.Value as DeviceTreeBranch, pDevices);
					}
					else
					{
						pDevices.Add(((DeviceTreeLeaf)pair.Value)._Device);
					}
				}
			}



			public DeviceTreeBranch(DeviceTreeBranch pParent, CatalogDevice pFirstDevice, int iLevel, TreeNode pTreeNode, object pKey)
				: base(iLevel, pTreeNode,pKey,pParent)
			{
				m_lstDevicesInThisCategory.Add(pFirstDevice);
			}

			/// <summary>
			/// Root constructor: level -1, no parent and no key; its text comes from the string
			/// table.
			/// </summary>
			public DeviceTreeBranch(TreeNode pTreeNode)
			{
				m_iLevel = -1;
				m_pTreeViewNode = pTreeNode.Clone() as TreeNode;
				m_pTreeViewNode.Tag = this;
				m_pTreeViewNode.Text = norlatia.Misc.StringTbl.CATA_TREE_TOP_ITEM;
			}

			/// <summary>
			/// Keeps the sorted list and the node's children in step. SortedList.Add throws on a
			/// duplicate key. Node order follows insertion order, not key order.
			/// </summary>
			public void Add(object pCode,DeviceTreeItem pItem)
			{
				m_slstChild.Add(pCode, pItem);
				m_pTreeViewNode.Nodes.Add(pItem._pTreeNode);
			}
			
			public void Remove(DeviceTreeItem pItem)
			{
				m_slstChild.Remove(pItem._pKey);
				pItem._pTreeNode.Remove();
			}

			public bool ContainsKey(object pCode)
			{
				return m_slstChild.ContainsKey(pCode);
			}

			public DeviceTreeItem GetItem(object pCode)
			{
				return m_slstChild[pCode];	
			}

			public bool HasChild()
			{
				return (m_slstChild.Count != 0);
			}

		}

		/// <summary>
		/// Levels 0 to 2 make branches titled with the vendor name, the product name and "Rev."
		/// plus the revision text; level 3 makes a leaf titled with the catalog key, with an image
		/// if the list has one. Any other level returns null.
		/// </summary>
		DeviceTreeItem CreateLevel(DeviceTreeBranch pParent,CatalogDevice pDevice,int iLevel, object pKey)
		{
			TreeNode L_Node = null;
			DeviceTreeItem L_TreeItem = null;

			switch (iLevel)
			{
				case 0:
					L_Node = this.m_aryTemplates[0].Clone() as TreeNode;
					L_Node.Text = pDevice.bstrVendorName;
					L_TreeItem = new DeviceTreeBranch(pParent, pDevice, iLevel, L_Node, pKey);
					break;

				case 1:
					L_Node = this.m_aryTemplates[0].Clone() as TreeNode;
					L_Node.Text = pDevice.bstrProductName;
					L_TreeItem = new DeviceTreeBranch(pParent, pDevice, iLevel, L_Node, pKey);
					break;

				case 2:
					L_Node = this.m_aryTemplates[0].Clone() as TreeNode;
					L_Node.Text = string.Format("Rev.{0}", pDevice._strRevision);
					L_TreeItem = new DeviceTreeBranch(pParent, pDevice, iLevel, L_Node, pKey);
					break;


				case 3:
					L_Node = this.m_aryTemplates[1].Clone() as TreeNode;
					if (m_List.Images.ContainsKey(pDevice.bstrDeviceCatalogKey))
					{
						L_Node.SelectedImageKey = L_Node.ImageKey = pDevice.bstrDeviceCatalogKey;
					}
					L_Node.Text = pDevice.bstrDeviceCatalogKey;
					L_TreeItem = new DeviceTreeLeaf(pParent, pDevice, iLevel, L_Node, pKey);
					break;
			}

			return L_TreeItem;
		}
	}
}
