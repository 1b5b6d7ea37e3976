/*
 * Shows a summary of one node as a Windows Forms user control: its icon, vendor, node ID, revision
 * and product name. The constructor calls InitializeComponent, which creates the labels and
 * picture box and places them from resources. The write-only p_Node property then fills them from
 * a NodeWrapper, and each assignment overwrites the previous display.
 */
using System.ComponentModel;
using System.Windows.Forms;

//!Ref.CobrickWrappers
using norlatia.CoBrickWrappers.CoBrickNode;

using norlatia.CoBrickWrappers;
using norlatia.Misc;

namespace norlatia.CoBrickWrappers.ConfigGUI.MainWindow
{
	/// <summary>
	/// Summary description for NodeInfoPanel.
	/// </summary>
	public class NodeInfoPanel : System.Windows.Forms.UserControl
	{
		#region Variables
		private System.Windows.Forms.Label m_Vendor;
		private System.Windows.Forms.Label m_Version;
		private System.Windows.Forms.Label m_NodeID;
		private System.Windows.Forms.Label m_NodeName;
		private System.Windows.Forms.PictureBox picBox;

		private System.ComponentModel.IContainer components;
		#endregion

		#region Constructors
		public NodeInfoPanel()
		{
			// This call is required by the Windows.Forms Designer.
			components = null;

			InitializeComponent();
		}
		#endregion

		#region Destructors
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is released only on an explicit Dispose call, not during finalization.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Properties
		/// <summary>
		/// There is no getter, so the node cannot be read back, and a null value throws when _pIcon
		/// is read.
		/// </summary>
		public NodeWrapper p_Node
		{
			set
			{
				NodeWrapper aNode = value;

				picBox.Image = aNode._pIcon.ToBitmap();
				// Vendor, node ID and revision are worded through StringTbl format strings, while
				// the product name is shown unformatted.
				m_Vendor.Text = string.Format(StringTbl.HEADER_Vendor, aNode._stEDS.bstrVendorName);
				m_NodeID.Text = string.Format(StringTbl.HEADER_NodeID, aNode._usNodeID);
				m_Version.Text = string.Format(StringTbl.HEADER_RevNo, aNode._uiRev);
				m_NodeName.Text = aNode._stEDS.bstrProductName;
			}
		}
		#endregion

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NodeInfoPanel));
			this.m_Vendor = new System.Windows.Forms.Label();
			this.m_Version = new System.Windows.Forms.Label();
			this.m_NodeID = new System.Windows.Forms.Label();
			this.m_NodeName = new System.Windows.Forms.Label();
			this.picBox = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
			this.SuspendLayout();
			// 
			// m_Vendor
			// 
			resources.ApplyResources(this.m_Vendor, "m_Vendor");
			this.m_Vendor.Name = "m_Vendor";
			// 
			// m_Version
			// 
			resources.ApplyResources(this.m_Version, "m_Version");
			this.m_Version.Name = "m_Version";
			// 
			// m_NodeID
			// 
			resources.ApplyResources(this.m_NodeID, "m_NodeID");
			this.m_NodeID.Name = "m_NodeID";
			// 
			// m_NodeName
			// 
			resources.ApplyResources(this.m_NodeName, "m_NodeName");
			this.m_NodeName.Name = "m_NodeName";
			// 
			// picBox
			// 
			resources.ApplyResources(this.picBox, "picBox");
			this.picBox.Name = "picBox";
			this.picBox.TabStop = false;
			// 
			// NodeInfoPanel
			// 
			this.Controls.Add(this.picBox);
			this.Controls.Add(this.m_Vendor);
			this.Controls.Add(this.m_Version);
			this.Controls.Add(this.m_NodeID);
			this.Controls.Add(this.m_NodeName);
			this.Name = "NodeInfoPanel";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
