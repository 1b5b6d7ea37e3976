/*
 * Hosts one IodManager at a time and drives it the way a host tool would. OpenDriver always closes
 * the previous driver before creating a new one with the current model. NewNetwork and
 * OpenConfiguration then build the IO tree root through the driver, and ShowSetup puts the
 * driver's setup page into the tab and redraws the tree. The fields m_pDriver and m_pRoot are the
 * shared state, and most actions return early while either is null. Saving writes a fixed layout
 * that OpenConfiguration reads back in the same order.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using ComSystem.IODriver.Library;

namespace norlatia.Example
{
	/// <summary>
	/// Plays the host tool's part for the norlatia IO driver: it creates the driver, builds the IO
	/// tree through it, shows the tree and the driver's setup page, and saves and opens the
	/// configuration. Whatever it does is also written to the console.
	/// </summary>
	public class HostForm : Form
	{
		private const int DRIVER_ID = 1;
		private const int MODEL_STANDARD = 0x0001;
		private const int MODEL_LT4000 = 0x0900;
		private const string FILE_MAGIC = "NORLATIA-HOST-1";
		private const uint PLC_SCAN_TIME = 100000;

		private IodManager m_pDriver;
		private IOTreeNode m_pRoot;
		/// <summary>
		/// Kept across driver instances: OpenDriver applies it to each new driver,
		/// OpenConfiguration replaces it with the model stored in the file, and ChangeModel
		/// switches it.
		/// </summary>
		private int m_iModel = MODEL_STANDARD;

		private readonly TreeView m_tvIOTree = new TreeView();
		private readonly TabPage m_tbpSetup = new TabPage("Driver setup");
		private readonly ComboBox m_cmbVarType = new ComboBox();
		private readonly ComboBox m_cmbIoType = new ComboBox();
		private readonly ImageList m_imgTree = new ImageList();

		public HostForm(string strConfigFile)
		{
			Text = "norlatia example host";
			ClientSize = new System.Drawing.Size(1100, 720);

			ToolStrip tsMain = new ToolStrip();
			// Passing null to Open and Save makes them ask for a file with a dialog.
			tsMain.Items.Add("New", null, (s, e) => NewNetwork());
			tsMain.Items.Add("Open...", null, (s, e) => OpenConfiguration(null));
			tsMain.Items.Add("Save...", null, (s, e) => SaveConfiguration(null));
			tsMain.Items.Add(new ToolStripSeparator());
			tsMain.Items.Add("Change model...", null, (s, e) => ChangeModel());
			tsMain.Items.Add("Next driver ID", null, (s, e) => ChangeDriverID());
			tsMain.Items.Add(new ToolStripSeparator());
			m_cmbVarType.DropDownStyle = m_cmbIoType.DropDownStyle = ComboBoxStyle.DropDownList;
			m_cmbVarType.Items.AddRange(new object[] { eIoVarType.eIoVarTypeBit, eIoVarType.eIoVarTypeByte });
			m_cmbIoType.Items.AddRange(new object[] { eIoInOutType.eInput, eIoInOutType.eOutput });
			m_cmbVarType.SelectedIndex = m_cmbIoType.SelectedIndex = 0;
			tsMain.Items.Add(new ToolStripLabel("Variable:"));
			tsMain.Items.Add(new ToolStripControlHost(m_cmbVarType));
			tsMain.Items.Add(new ToolStripControlHost(m_cmbIoType));
			tsMain.Items.Add("Check on terminal", null, (s, e) => CheckVariable());
			tsMain.Items.Add(new ToolStripSeparator());
			// Does nothing while no driver is open.
			tsMain.Items.Add("About", null, (s, e) => { if (m_pDriver != null) Log("About: " + m_pDriver.AboutDialog(this)); });

			m_imgTree.ImageSize = new System.Drawing.Size(16, 16);
			m_tvIOTree.ImageList = m_imgTree;
			m_tvIOTree.Dock = DockStyle.Fill;
			TabControl tabMain = new TabControl();
			tabMain.Dock = DockStyle.Fill;
			tabMain.TabPages.Add(m_tbpSetup);
			SplitContainer split = new SplitContainer();
			split.Dock = DockStyle.Fill;
			split.Panel1.Controls.Add(m_tvIOTree);
			split.Panel2.Controls.Add(tabMain);
			Controls.Add(split);
			Controls.Add(tsMain);

			Load += (s, e) => split.SplitterDistance = 380;
			// After a dialog of the driver closes, the driver may have changed the IO tree.
			Activated += (s, e) => FillTree();
			m_tvIOTree.MouseEnter += (s, e) => FillTree();
			FormClosed += (s, e) => CloseDriver();

			// A configuration file is opened only if it was given and exists; otherwise the form
			// starts with a new IO tree.
			if (strConfigFile != null && File.Exists(strConfigFile)) OpenConfiguration(strConfigFile);
			else NewNetwork();
		}

		private static void Log(string strText)
		{
			Console.WriteLine(strText);
		}

		private void OpenDriver()
		{
			// Closing first keeps a single driver alive; CloseDriver also drops the old root and
			// clears the shown tree.
			CloseDriver();
			m_pDriver = new IodManager();
			m_pDriver.SetModel(m_iModel);
			// The PLC's information: no bit set, scan time 10 ms (double word 0, in 0.1 microseconds).
			m_pDriver.SetLogicSystemInfo(0, PLC_SCAN_TIME);
			Log(string.Format("Driver: {0} ({1}), model 0x{2:X4}", m_pDriver.GetDriverName(CultureInfo.CurrentUICulture), m_pDriver.GetDriverIdentity(), m_iModel));
			foreach (IODriverInstructionInfo pInfo in IodManager.GetInstructionInfo(CultureInfo.CurrentUICulture))
			{
				Log("Instruction: " + pInfo.Mnemonic + " - " + pInfo.Text);
			}
		}

		private void CloseDriver()
		{
			if (m_pDriver == null) return;
			m_pDriver.Clear();
			m_pDriver.DisposeDriver();
			m_pDriver = null;
			// With the root gone, FillTree and the toolbar actions return early until a new tree
			// is built.
			m_pRoot = null;
			m_tvIOTree.Nodes.Clear();
			Log("Driver closed");
		}

		private void ShowSetup()
		{
			m_tbpSetup.Controls.Clear();
			// The old setup page is removed first, so a failed tree build leaves the tab empty.
			if (m_pRoot == null) return;
			Log("Setup page shown: " + m_pDriver.ShowDriverSetup(m_tbpSetup, m_pRoot));
			FillTree();
		}

		private void NewNetwork()
		{
			OpenDriver();
			// A null tree asks the driver for a new tree, while OpenConfiguration passes the saved
			// bytes instead.
			m_pRoot = m_pDriver.BuildIOTree(DRIVER_ID, null);
			Log("New network: " + (m_pRoot != null ? "IO tree built" : "failed"));
			ShowSetup();
		}

		private void SaveConfiguration(string strFile)
		{
			if (m_pDriver == null || m_pRoot == null) return;
			if (strFile == null)
			{
				using (SaveFileDialog dlg = new SaveFileDialog())
				{
					dlg.Filter = "Host configuration (*.nlh)|*.nlh";
					if (dlg.ShowDialog(this) != DialogResult.OK) return;
					strFile = dlg.FileName;
				}
			}
			byte[] aryTree = m_pDriver.SaveIOTree();
			byte[] aryConfig = m_pDriver.GetConfigData();
			using (BinaryWriter writer = new BinaryWriter(File.Create(strFile)))
			{
				// The layout is a length-prefixed magic string, the model as Int32, then the tree
				// and the configuration, each as an Int32 byte count followed by the bytes; a
				// 10-byte tree takes 4 + 10 bytes.
				writer.Write(FILE_MAGIC);
				writer.Write(m_iModel);
				writer.Write(aryTree.Length);
				writer.Write(aryTree);
				writer.Write(aryConfig.Length);
				writer.Write(aryConfig);
			}
			Log(string.Format("Saved {0}: tree {1} bytes, configuration {2} bytes ({3})", strFile, aryTree.Length, aryConfig.Length, m_pDriver.ConfigFilename));
		}

		private void OpenConfiguration(string strFile)
		{
			if (strFile == null)
			{
				using (OpenFileDialog dlg = new OpenFileDialog())
				{
					dlg.Filter = "Host configuration (*.nlh)|*.nlh";
					if (dlg.ShowDialog(this) != DialogResult.OK) return;
					strFile = dlg.FileName;
				}
			}
			byte[] aryTree, aryConfig;
			using (BinaryReader reader = new BinaryReader(File.OpenRead(strFile)))
			{
				// The whole file is read before OpenDriver, so a file without the magic string
				// leaves the current driver and tree untouched.
				if (reader.ReadString() != FILE_MAGIC)
				{
					Log("Not a host configuration: " + strFile);
					return;
				}
				m_iModel = reader.ReadInt32();
				aryTree = reader.ReadBytes(reader.ReadInt32());
				aryConfig = reader.ReadBytes(reader.ReadInt32());
			}
			OpenDriver();
			m_pRoot = m_pDriver.BuildIOTree(DRIVER_ID, aryTree);
			bool bLoaded = m_pDriver.SetConfigData(aryConfig);
			Log("Opened " + strFile + ": tree " + (m_pRoot != null ? "restored" : "failed") + ", configuration " + (bLoaded ? "loaded" : "refused"));
			ShowSetup();
			// A driver that refuses the configuration has disposed itself.
			if (!bLoaded) CloseDriver();
		}

		private void ChangeModel()
		{
			if (m_pDriver == null || m_pRoot == null) return;
			// Switches between two models: LT4000 goes back to standard, and any other model goes
			// to LT4000.
			int iNewModel = (m_iModel == MODEL_LT4000) ? MODEL_STANDARD : MODEL_LT4000;
			if (!m_pDriver.CanChangeModel(iNewModel, m_pRoot.Data, this, CultureInfo.CurrentUICulture))
			{
				Log(string.Format("Model change to 0x{0:X4} refused", iNewModel));
				return;
			}
			IONodeData pNewRoot;
			// Runs only after CanChangeModel has accepted the change; SetModel and m_iModel are
			// then updated, so a later OpenDriver keeps the new model.
			m_pDriver.ChangeModel(iNewModel, m_pRoot.Data, out pNewRoot);
			m_pDriver.SetModel(iNewModel);
			m_iModel = iNewModel;
			Log(string.Format("Model changed to 0x{0:X4}", iNewModel));
			ShowSetup();
		}

		private void ChangeDriverID()
		{
			if (m_pDriver == null || m_pRoot == null) return;
			// The new ID is the root's current ID plus one, e.g. 1 becomes 2; the log line reads
			// the ID back from the root data after the call.
			m_pDriver.UpdateDriverID(m_pRoot.Data.ID + 1);
			Log("Driver ID changed to " + m_pRoot.Data.ID);
			FillTree();
		}

		private void CheckVariable()
		{
			// Each tree node's Tag holds the IOTreeNode that MakeTreeNode set, so a missing
			// selection or a Tag of another type ends the check.
			IOTreeNode pNode = (m_tvIOTree.SelectedNode != null) ? m_tvIOTree.SelectedNode.Tag as IOTreeNode : null;
			if (pNode == null || m_pDriver == null) return;
			IONodeData[] aryChain = pNode.ChainOfData;
			// The level passed is one less than the length of the data chain, e.g. a chain of
			// three gives level 2.
			int iError = m_pDriver.CheckError(aryChain.Length - 1, aryChain, (eIoVarType)m_cmbVarType.SelectedItem, (eIoInOutType)m_cmbIoType.SelectedItem, 0);
			string strMessage = m_pDriver.GetErrorString(iError, CultureInfo.CurrentUICulture);
			Log(string.Format("Check {0} {1} on {2}: {3} {4}", m_cmbVarType.SelectedItem, m_cmbIoType.SelectedItem, m_tvIOTree.SelectedNode.Text, iError, strMessage));
			MessageBox.Show(this, string.Format("{0}: {1}", iError, strMessage), "Variable check");
		}

		private void FillTree()
		{
			if (m_pDriver == null || m_pRoot == null) return;
			m_tvIOTree.BeginUpdate();
			m_tvIOTree.Nodes.Clear();
			// MakeTreeNode adds one image per node and uses that image's index, so the image list
			// is cleared together with the nodes to keep indices in step.
			m_imgTree.Images.Clear();
			m_tvIOTree.Nodes.Add(MakeTreeNode(m_pRoot, 0));
			m_tvIOTree.ExpandAll();
			m_tvIOTree.EndUpdate();
		}

		private TreeNode MakeTreeNode(IOTreeNode pNode, int iLevel)
		{
			IONodeData[] aryChain = pNode.ChainOfData;
			string strCaption;
			// The root caption is the driver name plus the PRINT caption, level 1 uses the node ID
			// caption, and deeper levels use the name caption.
			switch (iLevel)
			{
				case 0: strCaption = m_pDriver.GetDriverName(CultureInfo.CurrentUICulture) + " " + m_pDriver.GetCaption(iLevel, aryChain, IodManagerBase.CaptionType.PRINT); break;
				case 1: strCaption = m_pDriver.GetCaption(iLevel, aryChain, IodManagerBase.CaptionType.CT_NODEID); break;
				default: strCaption = m_pDriver.GetCaption(iLevel, aryChain, IodManagerBase.CaptionType.eCaptionName); break;
			}
			string strLevelName = m_pDriver.GetLevelName(iLevel);
			if (!string.IsNullOrEmpty(strLevelName)) strCaption = strLevelName + ": " + strCaption;
			eIoVarType eVarType;
			eIoInOutType eIoType;
			// Only when the driver reports a terminal type does the caption get its IEC address
			// and the variable and IO types.
			if (m_pDriver.GetTerminalType(iLevel, aryChain, out eVarType, out eIoType))
			{
				strCaption += string.Format("  {0}  ({1}, {2})", m_pDriver.GetIECAddress(iLevel, aryChain), eVarType, eIoType);
			}
			m_imgTree.Images.Add(m_pDriver.GetImage(iLevel, aryChain));
			// The image just added is the last one, at Count - 1, and it is used for both the
			// normal and the selected state.
			TreeNode pTreeNode = new TreeNode(strCaption, m_imgTree.Images.Count - 1, m_imgTree.Images.Count - 1);
			pTreeNode.Tag = pNode;
			foreach (IOTreeNode pChild in pNode.Children)
			{
				// Recursion raises the level by one for each step down the tree.
				pTreeNode.Nodes.Add(MakeTreeNode(pChild, iLevel + 1));
			}
			return pTreeNode;
		}
	}
}
