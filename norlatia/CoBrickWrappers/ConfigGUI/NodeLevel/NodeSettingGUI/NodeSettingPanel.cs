/*
 * A user control that edits one node's identity checks and restore behavior. Setting _trTreeNode
 * takes the NodeWrapper from the tree node's Tag and rebuilds the restore combo box from that
 * node's RestoreBehavior sub-indices. UpdateData then copies the node's settings into the
 * controls. Confirm, wired to every editing control, writes the control values back into the
 * node's Identity and RestoreBehavior. _trTreeNode must be set before UpdateData or Confirm run,
 * since both read m_CurrentNode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using norlatia.CoBrickWrappers;
using System.Collections.Generic;
using norlatia.CoBrickWrappers.Misc;
using norlatia.CoBrickWrappers.CoBrickNode;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
	public class NodeSettingPanel : System.Windows.Forms.UserControl, ISettingPanel
	{
		private NodeWrapper m_CurrentNode;
		/// <summary>
		/// Low 16 bits of the device type, which the form cannot edit; it is saved by
		/// UpdateDataIdentity and recombined in ConfirmIdentity.
		/// </summary>
		private uint m_DevTypeLowValue;
		/// <summary>
		/// Indexed by Identity.Type values, so the element order must follow that enumeration's
		/// order.
		/// </summary>
		private CheckBox[] m_CheckBoxesOfIDs;
		/// <summary>
		/// The five designer strings: entries 0 to 3 name sub-indices 0 to 3, and entry 4 is the
		/// prefix for any higher sub-index.
		/// </summary>
		private string[] m_RestoreModeNames;

		/// <summary>
		/// When True, not applying update
		/// </summary>
		private Boolean m_Updating = false;

		private System.Windows.Forms.CheckBox m_RevNum;
		private System.Windows.Forms.CheckBox m_ProdCode;
		private System.Windows.Forms.CheckBox m_VendorID;
		private System.Windows.Forms.NumericUpDown m_DevTypeVal;
		private System.Windows.Forms.CheckBox m_DevType;
		private System.Windows.Forms.Label m_DevTypeLow;
		private System.Windows.Forms.ComboBox m_Restore;

		public TreeNode _trTreeNode
		{
			set
			{
				m_CurrentNode = (NodeWrapper)value.Tag;
				Initialize(m_CurrentNode);
			}
		}

		public NodeSettingPanel()
		{
			InitializeComponent();

			EventHandler h = new EventHandler(Confirm);

			m_DevType.CheckedChanged += h;
			m_ProdCode.CheckedChanged += h;
			m_RevNum.CheckedChanged += h;
			m_VendorID.CheckedChanged += h;
			m_DevTypeVal.Validated += h;
			m_Restore.SelectedValueChanged += h;

			// Must run before Initialize clears Items, or the designer names would be lost.
			m_RestoreModeNames = new string[m_Restore.Items.Count];
			m_Restore.Items.CopyTo(m_RestoreModeNames, 0);

			m_CheckBoxesOfIDs = new CheckBox[]{
												m_DevType,
												m_VendorID,
												m_ProdCode,
												m_RevNum
											  };
		}

		private void Initialize(NodeWrapper pNode)
		{
			m_CurrentNode = pNode;

			uint uiNumOption = pNode._pNodeSetting._pRestoreBehavior._uiNumRestoreOptions;

			RestoreItem hNewItem;

			// The combo box is enabled only for a node with restore options.
			m_Restore.Enabled = uiNumOption != 0;
			m_Restore.Items.Clear();
			// The sub-index 0 entry is always first, so even a node without options has one item.
			m_Restore.Items.Add(new RestoreItem(m_RestoreModeNames));

			foreach (RestoreBehavior.SubIndex hSubIndex in pNode._pNodeSetting._pRestoreBehavior._lstSubIndices)
			{
				hNewItem = new RestoreItem(m_RestoreModeNames, hSubIndex);
				m_Restore.Items.Add(hNewItem);
				// Widens the drop-down to the longest text; Math.Max means the width never shrinks
				// when a node with shorter names is shown later.
				m_Restore.DropDownWidth = Math.Max(TextRenderer.MeasureText(hNewItem.ToString(), Font).Width, m_Restore.DropDownWidth);

			}//foreach

		}//Initialize

		public void Confirm(object sender, EventArgs e)
		{
			if (!m_Updating)
			{
				ConfirmIdentity();
				ConfirmRestoreOption();
			}
		}

		private void ConfirmIdentity()
		{
			// Example: a spin value of 0x0191 and a low value of 0x0005 give 0x01910005.
			m_CurrentNode._pNodeSetting._pIdentity.m_aryCurrentIdentity[(int)Identity.Type.eDEV_TYPE] =
				(((uint)m_DevTypeVal.Value) << 16) | m_DevTypeLowValue;

			for (int uiID = 0; uiID < (int)Identity.Type.eNUM_IDENTITIES; uiID++)
			{
				m_CurrentNode._pNodeSetting._pIdentity.m_aryCheckIdentity[uiID] = m_CheckBoxesOfIDs[uiID].Checked;
			}

			m_DevTypeLow.Enabled = m_CheckBoxesOfIDs[(int)Identity.Type.eDEV_TYPE].Checked;
			m_DevTypeVal.Enabled = m_CheckBoxesOfIDs[(int)Identity.Type.eDEV_TYPE].Checked;
		}

		private void ConfirmRestoreOption()
		{
			// With no selection (a stored setting that no entry lists) the setting is kept.
			if (m_Restore.SelectedIndex < 0)
				return;
			RestoreItem hItem = m_Restore.Items[m_Restore.SelectedIndex] as RestoreItem;
			m_CurrentNode._pNodeSetting._pRestoreBehavior._uiRestoreSetting = hItem.m_IndexStr.m_uiIndex;
		}

		private void UpdateDataIdentity()
		{
			// A current device type of zero falls back to the default identity.
			if (m_CurrentNode._pNodeSetting._pIdentity.m_aryCurrentIdentity[(int)Identity.Type.eDEV_TYPE] == 0)
			{
				// Example: 0x00020191 shows 0x0002 in the spin box and "191" in the label.
				m_DevTypeVal.Value = (uint)(m_CurrentNode._pNodeSetting._pIdentity.m_aryDefaultIdentity[(int)Identity.Type.eDEV_TYPE] >> 16);
				m_DevTypeLowValue = m_CurrentNode._pNodeSetting._pIdentity.m_aryDefaultIdentity[(int)Identity.Type.eDEV_TYPE] & 0xFFFF;
				m_DevTypeLow.Text = m_DevTypeLowValue.ToString("X");
			}
			else
			{
				m_DevTypeVal.Value = (uint)(m_CurrentNode._pNodeSetting._pIdentity.m_aryCurrentIdentity[(int)Identity.Type.eDEV_TYPE] >> 16);
				m_DevTypeLowValue = m_CurrentNode._pNodeSetting._pIdentity.m_aryCurrentIdentity[(int)Identity.Type.eDEV_TYPE] & 0xFFFF;
				m_DevTypeLow.Text = m_DevTypeLowValue.ToString("X");
			}

			for (int uiID = 0; uiID < (int)Identity.Type.eNUM_IDENTITIES; uiID++)
			{
				m_CheckBoxesOfIDs[uiID].Checked = m_CurrentNode._pNodeSetting._pIdentity.m_aryCheckIdentity[uiID];
			}
			for (int uiID = 0; uiID < (int)Identity.Type.eNUM_IDENTITIES; uiID++)
			{
				// A check box is usable only for identities the node has.
				m_CheckBoxesOfIDs[uiID].Enabled = m_CurrentNode._pNodeSetting._pIdentity.m_aryHasIdentity[uiID];
			}

			m_DevTypeLow.Enabled = m_CheckBoxesOfIDs[(int)Identity.Type.eDEV_TYPE].Checked;
			m_DevTypeVal.Enabled = m_CheckBoxesOfIDs[(int)Identity.Type.eDEV_TYPE].Checked;
		}

		private void UpdateDataRestoreOption()
		{
			// If no item matches the stored setting, the previous selection is left as it is.
			foreach (RestoreItem hCurrItem in m_Restore.Items)
			{
				if (hCurrItem.m_IndexStr.m_uiIndex == m_CurrentNode._pNodeSetting._pRestoreBehavior._uiRestoreSetting)
				{
					m_Restore.SelectedIndex = m_Restore.Items.IndexOf(hCurrItem);
				}
			}
			m_DevTypeVal.Enabled = m_CheckBoxesOfIDs[(int)Identity.Type.eDEV_TYPE].Checked;
		}

		public void UpdateData()
		{
			// Setting controls raises CheckedChanged and SelectedValueChanged; the flag stops
			// Confirm from writing half-updated values back.
			m_Updating = true;

			UpdateDataIdentity();
			UpdateDataRestoreOption();

			m_Updating = false;
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(NodeSettingPanel));
			this.m_DevTypeLow = new System.Windows.Forms.Label();
			this.m_RevNum = new System.Windows.Forms.CheckBox();
			this.m_ProdCode = new System.Windows.Forms.CheckBox();
			this.m_VendorID = new System.Windows.Forms.CheckBox();
			this.m_DevTypeVal = new System.Windows.Forms.NumericUpDown();
			this.m_DevType = new System.Windows.Forms.CheckBox();
			this.m_Restore = new System.Windows.Forms.ComboBox();
			System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblRestoreBehavior = new System.Windows.Forms.Label();
			groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_DevTypeVal)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			groupBox2.Controls.Add(label2);
			groupBox2.Controls.Add(this.m_DevTypeLow);
			groupBox2.Controls.Add(this.m_RevNum);
			groupBox2.Controls.Add(this.m_ProdCode);
			groupBox2.Controls.Add(this.m_VendorID);
			groupBox2.Controls.Add(this.m_DevTypeVal);
			groupBox2.Controls.Add(this.m_DevType);
			resources.ApplyResources(groupBox2, "groupBox2");
			groupBox2.Name = "groupBox2";
			groupBox2.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			label2.Name = "label2";
			// 
			// m_DevTypeLow
			// 
			this.m_DevTypeLow.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.m_DevTypeLow, "m_DevTypeLow");
			this.m_DevTypeLow.Name = "m_DevTypeLow";
			// 
			// m_RevNum
			// 
			resources.ApplyResources(this.m_RevNum, "m_RevNum");
			this.m_RevNum.Name = "m_RevNum";
			this.m_RevNum.UseVisualStyleBackColor = true;
			// 
			// m_ProdCode
			// 
			resources.ApplyResources(this.m_ProdCode, "m_ProdCode");
			this.m_ProdCode.Name = "m_ProdCode";
			this.m_ProdCode.UseVisualStyleBackColor = true;
			// 
			// m_VendorID
			// 
			resources.ApplyResources(this.m_VendorID, "m_VendorID");
			this.m_VendorID.Name = "m_VendorID";
			this.m_VendorID.UseVisualStyleBackColor = true;
			// 
			// m_DevTypeVal
			// 
			this.m_DevTypeVal.Hexadecimal = true;
			resources.ApplyResources(this.m_DevTypeVal, "m_DevTypeVal");
			this.m_DevTypeVal.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.m_DevTypeVal.Name = "m_DevTypeVal";
			// 
			// m_DevType
			// 
			resources.ApplyResources(this.m_DevType, "m_DevType");
			this.m_DevType.Name = "m_DevType";
			this.m_DevType.UseVisualStyleBackColor = true;
			// 
			// lblRestoreBehavior
			// 
			resources.ApplyResources(lblRestoreBehavior, "label1");
			lblRestoreBehavior.Name = "label1";
			// 
			// m_Restore
			// 
			this.m_Restore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_Restore.DropDownWidth = 106;
			this.m_Restore.FormattingEnabled = true;
			this.m_Restore.Items.AddRange(new object[] {
            resources.GetString("m_Restore.Items"),
            resources.GetString("m_Restore.Items1"),
            resources.GetString("m_Restore.Items2"),
            resources.GetString("m_Restore.Items3"),
            resources.GetString("m_Restore.Items4")});
			resources.ApplyResources(this.m_Restore, "m_Restore");
			this.m_Restore.Name = "m_Restore";
			// 
			// NodeSettingPanel
			// 
			this.Controls.Add(lblRestoreBehavior);
			this.Controls.Add(this.m_Restore);
			this.Controls.Add(groupBox2);
			this.Name = "NodeSettingPanel";
			resources.ApplyResources(this, "$this");
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_DevTypeVal)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}//InitializeComponent

		#region Private class

		/// <summary>
		/// Pairs a sub-index with its display name for the restore combo box.
		/// </summary>
		private class RestoreItem
		{
			public string m_LocalizableName;
			public RestoreBehavior.SubIndex m_IndexStr;
	
			public RestoreItem(string[] pNames, RestoreBehavior.SubIndex pIndexStr)
			{
				m_IndexStr = pIndexStr;
				// Example: sub-index 5 named "X" takes pNames[4], and ToString gives that name
				// followed by "5 : X".
				if (m_IndexStr.m_uiIndex > 3)
				{
					m_LocalizableName = pNames[4];
				}
				else
				{
					m_LocalizableName = pNames[pIndexStr.m_uiIndex];
				}
			}

			/// <summary>
			/// Entry for sub-index 0; m_strName stays null.
			/// </summary>
			public RestoreItem(string[] pNames)
			{
				m_IndexStr.m_uiIndex =  0;
				m_LocalizableName =  pNames[0];
			}
	  
			public override string ToString()
			{
				if (m_IndexStr.m_uiIndex > 3)
				{
					return string.Format("{0}{1} : {2}",
						m_LocalizableName, m_IndexStr.m_uiIndex,
						m_IndexStr.m_strName);
				}
				else
				{
					return string.Format("{0}", m_LocalizableName);
				}
			}
		} 
		#endregion
	}
}
