/*
 * Acts as an IO driver for a host that builds a four-level IO tree: project, node, PDO and
 * terminal, as numbered by eLevel. The host passes a level and the chain of node data from the
 * root down, and each override answers from that chain or forwards the call to the project wrapper
 * held in m_pCANopenProject. That wrapper is the main shared state: when it is null, because
 * construction failed or DisposeDriver ran, most methods fall back to false, null, an empty string
 * or an error panel. The platform that checks errors is picked by SetModel, or by CanChangeModel
 * followed by ChangeModel, and must be set before CheckError runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using ComSystem.IODriver.Library;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.ConfigGUI.Overview;
using norlatia.CoBrickWrappers.ThreadGuarding;
using norlatia.IOWindowItems;


namespace norlatia
{
	public class IodManager : IodManagerBase
	{
		#region constant
		/// <summary>
		/// Must equal the number of eLevel members, because the constructor casts 0 to LVL_COUNT-1
		/// to eLevel to build the string-table keys for the level names.
		/// </summary>
		private const int	LVL_COUNT						= 4;					//!< Total level count of the IO-tree

		/// <summary>
		/// Returned as a byte by _GetDriverTypeID, so it must stay within 0 to 255.
		/// </summary>
		private const int	DRV_TYPE						= 133;					//!< Driver Module ID

		private const string	MAKER_NAME						= "DIGITAL";			//!< Module maker name
		private const string	MAKER_CODE						= "811110";				//!< Maker catalog code
		private const long		SUPPORT_TYPE					= 15;					//!< Supported machine types

		private const int	EX_IO_BOARD_ID					= 18;					//!< ID of the connection expansion board
		private const string		DRV_NAME						= "NORLATIA_DriverName";	//!< ResouceID of driver name
		/// <summary>
		/// Child count reported for a chain entry that is not an IODNodeBase.
		/// </summary>
		private const int	DEF_TRM_CHILDS					= 0;					//!< Default terminal ChildrenCount

		/// <summary>
		/// Filled in the constructor and indexed by level in GetLevelName.
		/// </summary>
		private string[] DRV_LVL_NAME = new string[LVL_COUNT];					//!> Name of levels
		#endregion
		#region member
		/// <summary>
		/// Null after a failed construction or after DisposeDriver; most members check for null and
		/// fall back to a failure result.
		/// </summary>
		private norlatia.CoBrickWrappers.CoBrickNode.ProjectWrapper m_pCANopenProject;		//!< Includes CoBrickProject for a CANopen Machine Project
		/// <summary>
		/// Set only by ShowDriverSetup; Clear uses it to tell whether the tab page holds content to
		/// remove.
		/// </summary>
		private OverviewPanel m_pnlSetupPage = null;							//!< Setup page panel
		private IOTreeNode m_pRootNode;											//!< Root of IO-Tree
		/// <summary>
		/// Parent control passed to ShowDriverSetup; Clear removes every control it holds, not only
		/// the setup panel.
		/// </summary>
		private Control m_gTabPage;
		/// <summary>
		/// Indices are fixed by the constructor: 0 and 1 are reached directly by level in GetImage,
		/// 2 and 3 mark PDO direction, 4 is the caution image, and 6 to 10 are terminal sizes.
		/// </summary>
		private Image[] m_aryImages = null;										//!< images

		public System.Resources.ResourceManager m_pRes;
		/// <summary>
		/// Locked at the end of the constructor and released in DisposeDriver.
		/// </summary>
		public CoBrickWrappers.CatalogEditor.ResourceLocker m_pResourceLock = new CoBrickWrappers.CatalogEditor.ResourceLocker("Peltetro.Europe.CANopen.NORLATIA.Editor.Catalog.Step7");

		/// <summary>
		/// Errors from the last successful SetConfigData; ShowDriverSetup and SetConfigData both
		/// pass the list to the setup panel.
		/// </summary>
		List<CoBrickWrappers.Misc.IErrorItem> m_lstUploadErrors = new List<CoBrickWrappers.Misc.IErrorItem>();
		#endregion

		public IodManager()
		{
			// The string table is looked up in this assembly under its own name plus
			// ".Misc.StringTbl", the same key _GetDriverName builds.
			Assembly thisAsm = Assembly.GetExecutingAssembly();
			string resourceName = string.Format("{0}.Misc.StringTbl",thisAsm.GetName().Name);
			m_pRes = new ResourceManager(resourceName, thisAsm);
			// Each level's name is the string table entry named after its eLevel member.
			for (int iLevel = 0; iLevel < LVL_COUNT; iLevel++)
				DRV_LVL_NAME[iLevel] = m_pRes.GetString(((eLevel)iLevel).ToString());

			//== load images
			m_aryImages = new Image[] {
			                                                   	LoadImage("norlatia.Images.driver.bmp"),	/*0 */
			                                                   	LoadImage("norlatia.Images.module.bmp"),		/*1 */
			                                                   	LoadImage("norlatia.Images.PLUS.BMP"),			/*2*/
			                                                   	LoadImage("norlatia.Images.MINUS.BMP"),		/*3*/
			                                                   	LoadImage("norlatia.Images.caution.bmp"),		/*4*/
			                                                   	LoadImage("norlatia.Images.terminal.bmp"),	/*5*/
			                                                   	LoadImage("norlatia.Images.bit_terminal.bmp"),	/*6*/
			                                                   	LoadImage("norlatia.Images.byte_terminal.bmp"),	/*7*/
			                                                   	LoadImage("norlatia.Images.word_terminal.bmp"),	/*8*/
			                                                   	LoadImage("norlatia.Images.dword_terminal.bmp"),	/*9*/
			                                                   	LoadImage("norlatia.Images.long_terminal.bmp"),	/*10*/
			                                                   };

			// The thread helper and the error translator are set up before the project wrapper is
			// built, which may use them.
			CoBrickThread.InitCoBrickThread();
			CoBrickWrappers.Misc.ErrorTranslator.Initialize();

			// If the wrapper throws, it stays null and the constructor still completes, so later
			// calls report failure instead of throwing. For example, ShowDriverSetup then shows an
			// ErrorPanel.
			try {
				m_pCANopenProject = new CoBrickWrappers.CoBrickNode.ProjectWrapper(this);
				ConfigFilename = Path.GetFileName(m_pCANopenProject._strDCF_Path);
			} catch (Exception) {
				m_pCANopenProject = null;
			}
			// Each new instance adds one more handler to the process-wide event.
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveEventHandler);
			m_pResourceLock.Lock();
		}

		/// <summary>
		/// Any assembly the runtime fails to resolve is answered with this assembly, whatever name
		/// was asked for.
		/// </summary>
		static Assembly ResolveEventHandler(object sender, ResolveEventArgs args) {
			return Assembly.GetExecutingAssembly();
		}


		/// <summary>
		/// Reads an embedded bitmap by its full manifest name from the assembly of the runtime
		/// type. The name must match exactly, including case, as in "PLUS.BMP".
		/// </summary>
		Image LoadImage(string name)
		{
			Assembly asm = Assembly.GetAssembly(GetType());
			return Image.FromStream(asm.GetManifestResourceStream(name));
		}

		#region 静的関数
		/// <summary>
		/// ドライバ名取得(ローカライズ用)
		/// ドライバ名を取得する処理をコードに記述
		/// </summary>
		/// <param name="ci"></param>
		/// <returns>ドライバ名</returns>
		public static string _GetDriverName(CultureInfo ci)
		{
			// Static, so it builds its own ResourceManager instead of using m_pRes; ci picks the
			// language, so the host can ask for the name in any culture.
			Assembly thisAsm = Assembly.GetExecutingAssembly();
			string resourceName = string.Format("{0}.Misc.StringTbl",thisAsm.GetName().Name);
			System.Resources.ResourceManager resMgr = new System.Resources.ResourceManager(resourceName, thisAsm);

			string str = resMgr.GetString(DRV_NAME, ci);

			resMgr = new System.Resources.ResourceManager(resourceName, thisAsm);
			return str;
		}

		/// <summary>
		/// ドライバタイプ取得
		/// </summary>
		/// <returns>ドライバタイプ</returns>
		public static byte _GetDriverTypeID()
		{
			return (DRV_TYPE);
		}

		/// <summary>
		/// ドライバ識別データ取得
		/// </summary>
		/// <returns>ドライバ識別データ</returns>
		public static IODriverIdentity _GetDriverIdentity()
		{
			return new IODriverIdentity(DRV_TYPE, MAKER_NAME, true, MAKER_CODE, SUPPORT_TYPE);
		}
		#endregion
		#region オーバーライド関数
		/// <summary>
		/// ドライバ名取得
		/// </summary>
		/// <param name="ci"></param>
		/// <returns>ドライバ名</returns>
		public override string GetDriverName(CultureInfo ci)
		{
			return (_GetDriverName(ci));
		}

		/// <summary>
		/// ドライバ識別データ取得
		/// </summary>
		/// <returns>ドライバ識別データ</returns>
		public override IODriverIdentity GetDriverIdentity()
		{
			return _GetDriverIdentity();
		}

		/// <summary>
		/// 階層数取得
		/// </summary>
		/// <returns>階層数</returns>
		public override int LevelCount 
		{ 
			get { return LVL_COUNT; }
		}

		/// <summary>
		/// 子ノード数取得
		/// </summary>
		/// <param name="level">本ノードの階層</param>
		/// <param name="chainOfData">データチェイン</param>
		/// <returns>子ノード数</returns>
		public override int GetChildrenCount(int level, IONodeData[] chainOfData)
		{
			// A null entry, or one of another type, gets DEF_TRM_CHILDS (0) children, so the host
			// stops expanding there.
			IODNodeBase pData = chainOfData[level] as IODNodeBase;
			if(pData != null) {
				return pData._iChildrenCount ;
			} else {
				return DEF_TRM_CHILDS ;
			}
		}

		/// <summary>
		/// ノードデータ作成
		/// </summary>
		/// <param name="level">本ノードの階層</param>
		/// <param name="index"></param>
		/// <returns>ノードデータ</returns>
		public override IONodeData CreateNodeData(int level, int index)
		{
			IODNodeBase pData;
			// Level 0 becomes IODRoot, 1 IODSlave, 2 IODPDO and 3 IODTerminal; index is passed
			// through to the new node.
			switch (level)
			{
				case (int)eLevel.eLvlProject:
					pData = new IODRoot(index);
				break;
				case (int)eLevel.eLvlNode:
					pData = new IODSlave(index);
				break;
				case (int)eLevel.eLvlPDO:
					pData = new IODPDO(index);
				break;
				case (int)eLevel.eLvlNWV:
					pData = new IODTerminal(index);
				break;
				default:
					pData = null;
				break;
			}
			// Each node keeps a back reference to this manager.
			pData.m_pManager = this;
				
			return (pData);
		}

		/// <summary>
		/// ノードデータ作成(バイナリデータから)
		/// </summary>
		/// <param name="level">本ノードの階層</param>
		/// <param name="index"></param>
		/// <param name="bytes">IONodeDataを構成するバイト列</param>
		/// <returns>ノードデータ</returns>
		public override IONodeData CreateNodeData(int level, int index, byte[] bytes)
		{
			// Rebuilds a node from stored bytes through the wrapper; a missing wrapper or any
			// exception during lookup gives null.
			if (m_pCANopenProject == null) return null;
			try {
				IODNodeBase pTopData = m_pCANopenProject.LookupFromBytes(bytes, level, index);
				pTopData.m_pManager = this;
				return pTopData;
			} catch (Exception) {
				return null;
			}			
		}

		/// <summary>
		/// データ再設定
		/// </summary>
		/// <param name="level">本ノードの階層</param>
		/// <param name="chainOfData">データチェイン</param>
		/// <param name="index"></param>
		/// <returns>成否フラグ</returns>
		public override bool SetDefaultToNode(int level, IONodeData[] chainOfData, int index)
		{
			if (m_pCANopenProject == null) return false;
			switch (level)
			{
				// For the root, the project and its default configuration are created first, then
				// the root's data is bound to the project, and only then is the lookup done.
				// Lookup depends on the project that the first steps create.
				case (int)eLevel.eLvlProject:
					try {
						IODNodeBase pNodeData = chainOfData[level] as IODNodeBase;
						m_pCANopenProject.CreateProject();
						m_pCANopenProject.CreateDefaultCDCF();
						pNodeData.InitByConfigToolNode(m_pCANopenProject);
						m_pCANopenProject.Lookup(level, chainOfData, index);
						return true;
					} catch (Exception e) {
						Misc.Utility.Alert(e);
						Exceptions.ExceptionLogger.WriteException(e);
						return false;
					}
				// Lower levels only look the node up in the existing project; a failure is
				// alerted, logged and returned as false.
				case (int)eLevel.eLvlNode:
				case (int)eLevel.eLvlPDO:
				case (int)eLevel.eLvlNWV:
					try {
						m_pCANopenProject.Lookup(level, chainOfData, index);
						return true;
					} catch (Exception e) {
						Misc.Utility.Alert(e);
						Exceptions.ExceptionLogger.WriteException(e);
						return false;
					}
				default:
				break;
			}
			return false;
		}

		/// <summary>
		/// ドライバ設定ダイアログ表示処理
		/// </summary>
		/// <param name="parentControl"></param>
		/// <param name="rootNode"></param>
		/// <returns>成否フラグ</returns>
		public override bool ShowDriverSetup(Control parentControl, IOTreeNode rootNode)
		{
			// Parent and root are stored before the wrapper check, so Clear and UpdateDriverID can
			// use them even when an error panel is shown.
			if (rootNode == null) throw new Exception( Misc.Messages.ERMSG_NORLATIA_RootNodeNullErr );
			m_gTabPage  = parentControl;
			m_pRootNode = rootNode;

			if (m_pCANopenProject == null) {
				m_gTabPage.Controls.Add(new ErrorPanel());
				return false;
			}

			m_pnlSetupPage = new OverviewPanel();

			m_pnlSetupPage._pProject = m_pCANopenProject;
			m_pnlSetupPage._pRootNode = rootNode;
			m_pnlSetupPage._pManager = this;

			// The tree root must be given to the wrapper before the panel initializes; errors from
			// an earlier upload are shown right away.
			try {
				m_pCANopenProject.SetIOTreeRoot(rootNode);

				m_pnlSetupPage.Initialize();
				m_pnlSetupPage.SetErrors(m_lstUploadErrors);
			} catch (Exception) {
				m_gTabPage.Controls.Add(new ErrorPanel());
				return false;
			};

			// The panel is added only after setup succeeds; on failure an ErrorPanel takes its
			// place.
			m_gTabPage.Controls.Add(m_pnlSetupPage);

			return true;
		}

		/// <summary>
		/// IOツリーの再構築
		/// </summary>
		/// <param name="drvid">Driver ID</param>
		public override void Reload(int drvid)
		{
			// Acts only when the guarded project is missing: it recreates the project and binds
			// the root data of the tree for drvid to it.
			if (m_pCANopenProject._pGuardedProject == null) {
				m_pCANopenProject . CreateProject();
				IODNodeBase pNodeData = NeedToGetIOTree(drvid).Data as IODNodeBase;
				pNodeData.InitByConfigToolNode(m_pCANopenProject);
			}
			
		}

		/// <summary>
		/// 編集データ　クリア
		/// </summary>
		/// <returns>成否フラグ</returns>
		public override bool Clear()
		{
			// After clearing, m_pnlSetupPage is null, so a second Clear does nothing.
			if (m_pnlSetupPage != null) {
				m_gTabPage.Controls.Clear();
				m_pnlSetupPage = null;
			}
		
			return(true);
		}

		/// <summary>
		/// キャプション取得
		/// </summary>
		/// <param name="level">本ノードの階層</param>
		/// <param name="chainOfData">本ノードの階層</param>
		/// <param name="type">キャプション種別</param>
		/// <returns>キャプション</returns>
		public override string GetCaption(int level, IONodeData[] chainOfData,CaptionType type)
		{
			// Levels 0 to 3 ask their own node for the caption; any other level gets an empty
			// string.
			switch (level) {
				case (int)eLevel.eLvlProject:
				case (int)eLevel.eLvlNode:
				case (int)eLevel.eLvlPDO:
				case (int)eLevel.eLvlNWV:
					return (chainOfData[level] as IODNodeBase).GetCaption(type);
				default:
				break;
			}
			return(string.Empty);
		}
		/// <summary>
		/// ＩＥＣアドレス固定取得
		/// </summary>
		/// <param name="level">本ノードの階層</param>
		/// <param name="chainOfData">データチェイン</param>
		/// <returns>ＩＥＣアドレス固定文字列</returns>
		public override string GetIECAddress(int level, IONodeData[] chainOfData)
		{
			// Only terminals have an address; the chain must reach index 3, and the address is
			// built from the ID of the chain's level-0 entry.
			if (level == (int)eLevel.eLvlNWV) {
				if (chainOfData.Length < (int)eLevel.eLvlNWV + 1) {	// number of levels
					throw new System.ApplicationException(string.Format(Misc.Messages.ERMSG_NORLATIA_ArrayRangeErr, level + 1));
				}
				IODTerminal pTerminal = chainOfData[(int)eLevel.eLvlNWV] as IODTerminal;
				if ( pTerminal != null ) return(pTerminal.GetIECAddress(chainOfData[0].ID));
			}
			return string.Empty ;
		}

		/// <summary>
		/// 図柄取得
		/// </summary>
		/// <param name="level">本ノードの階層</param>
		/// <param name="chainOfData">データチェイン</param>
		/// <returns>図柄データ</returns>
		public override Image GetImage(int level, IONodeData[] chainOfData)
		{
			// PDO icon by direction: an input PDO gets image 3 and an output PDO image 2. A node
			// not backed by a PDOWrapper gets the caution image 4.
			if (level == (int)eLevel.eLvlPDO) {
				IODNodeBase pPdoNode = chainOfData[(int)eLevel.eLvlPDO] as IODNodeBase;
				PDOWrapper pdoImpl = pPdoNode._pConfigToolNode as PDOWrapper;
				if ( pdoImpl != null ) {
					if (pdoImpl._stPDOInfo.bIsInNotOut) {
						return (m_aryImages[3]);
					} else {
						return (m_aryImages[2]);
					}
				} else {
					return (m_aryImages[4]);	// caution
				}

			} else if (level == (int)eLevel.eLvlNWV) {
				IODTerminal pTerminal = chainOfData[(int)eLevel.eLvlNWV] as IODTerminal;
				CanTerminal canTerminal = pTerminal._pConfigToolNode as CanTerminal;
				if ( canTerminal != null ) {
					// Terminal icon by presentation: eBit gives 6 up to eULONG giving 10. Any
					// other presentation, or no CanTerminal, falls through to the caution image.
					switch (canTerminal._ePresentation) {
						case ObjectPresentation.eBit:
							return (m_aryImages[6]);	// bit terminal
						case ObjectPresentation.eByte:
							return (m_aryImages[7]);	// byte terminal
						case ObjectPresentation.eWord:
							return (m_aryImages[8]);	// word terminal
						case ObjectPresentation.eDWord:
							return (m_aryImages[9]);	// dword terminal
						case ObjectPresentation.eULONG:
							return (m_aryImages[10]);	// long terminal
					}
				}
				return (m_aryImages[4]);	// caution
			}

			// Only levels 0 and 1 reach this line, picking the driver or module image by index.
			return (m_aryImages[level]);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="level">本ノードの階層</param>
		/// <param name="chainOfData">データチェイン</param>
		/// <param name="vartype"></param>
		/// <param name="iotype"></param>
		/// <returns>成否フラグ</returns>
		public override bool GetTerminalType(int level, IONodeData[] chainOfData, out eIoVarType vartype, out eIoInOutType iotype)
		{
			// Only terminals report a type; any other level gets default values and false.
			if (level == (int)eLevel.eLvlNWV) {
				if (chainOfData.Length < (int)eLevel.eLvlNWV + 1) {
					throw new System.ApplicationException(string.Format(Misc.Messages.ERMSG_NORLATIA_ArrayRangeErr, level + 1));
				}
				vartype = (chainOfData[level] as IODTerminal).VarType ;
				iotype = (chainOfData[level] as IODTerminal).IoType;
				return(true);
			}
			vartype = default(eIoVarType) ;
			iotype = (eIoInOutType)0;
			return(false);
		}

		/// <summary>
		/// インストラクション値取得
		/// </summary>
		/// <param name="ci"></param>
		/// <returns> インストラクションFUN値</returns>
		public static IODriverInstructionInfo[] GetInstructionInfo(CultureInfo ci)
		{
			// The array size must match the six entries set below.
			IODriverInstructionInfo[] ary = new IODriverInstructionInfo[6];

			CultureInfo culture = norlatia.Misc.StringTbl.Culture;
			// The shared culture of the string table is switched to ci while the instruction
			// descriptions are read, then put back, so other callers keep their culture.
			norlatia.Misc.StringTbl.Culture = ci;

			// set instructions
			ary[0] = new IODriverInstructionInfo("SDOR", norlatia.Misc.StringTbl.Inst_SDOR, 5,3, 1,1, 1);
			ary[1] = new IODriverInstructionInfo("SDOW", norlatia.Misc.StringTbl.Inst_SDOW, 5,3, 1,1, 2);
			ary[2] = new IODriverInstructionInfo("DGMT", norlatia.Misc.StringTbl.Inst_DGMT, 0,0, 2,2, 3);
			ary[3] = new IODriverInstructionInfo("DGSL", norlatia.Misc.StringTbl.Inst_DGSL, 1,1, 1,1, 4);
			ary[4] = new IODriverInstructionInfo("EMCN", norlatia.Misc.StringTbl.Inst_EMCN, 1,1, 2,2, 5);
			ary[5] = new IODriverInstructionInfo("EMCM", norlatia.Misc.StringTbl.Inst_EMCM, 2,2, 4,2, 6);

			norlatia.Misc.StringTbl.Culture = culture;

			return(ary);  
		}

		/// <summary>
		/// 構成情報データ設定
		/// </summary>
		/// <param name="data">構成情報バイト列</param>
		/// <returns>成否フラグ</returns>
		public override bool SetConfigData(byte[] data)
		{
			if (m_pCANopenProject == null) { 
				return false;
			}
			if (m_pCANopenProject._pIODNodeData == null) { 
				return false;
			}

			try {				
				// Loads the bytes into the wrapper, then rebuilds the children of the IO tree with
				// a visitor; the errors it collects replace the previous upload errors.
				m_pCANopenProject.SetConfigData(data);
				CoBrickWrappers.CoBrickNode.ReloadChildrenVisitor reloader = new CoBrickWrappers.CoBrickNode.ReloadChildrenVisitor(NeedToGetIOTree());
				m_pCANopenProject.Accept(reloader);
				
				m_lstUploadErrors.Clear();
				m_lstUploadErrors.AddRange(reloader._lstLoadErrors);

				if (m_pnlSetupPage != null) {
					m_pnlSetupPage.SetErrors(m_lstUploadErrors);
				}
				return(true);
			} catch (Exception e) {
				Misc.Utility.Alert(e);
				Exceptions.ExceptionLogger.WriteException(e);
			} 
			// Reached only when loading threw: the wrapper is disposed and the lock released, so
			// later calls on this manager fail softly. The early null checks above return false
			// without disposing.
			DisposeDriver();
			return false;
		}

		/// <summary>
		/// 構成情報データ取得
		/// </summary>
		/// <returns>構成情報バイト列</returns>
		public override byte[] GetConfigData()
		{
			// Delegates directly to the wrapper.
			return(m_pCANopenProject.GetConfigData());  
		}

		string m_strConfigFilename;

		/// <summary>
		/// First set in the constructor to the file name part of the wrapper's DCF path.
		/// </summary>
		public override string ConfigFilename {
			get { return (m_strConfigFilename);  }
			set {
				m_strConfigFilename = value;
			}
		}
		
		/// <summary>
		/// 変更を確定する
		/// </summary>
		public override void Validate()
		{
		}

		/// <summary>
		/// 変更を元に戻す
		/// </summary>
		public override void CancelEditing()
		{			
		}

		/// <summary>
		/// ドライバ破棄
		/// </summary>
		public override void DisposeDriver()
		{
			// An exception at any step skips the steps after it; it is alerted and logged, not
			// rethrown.
			try {
				if (m_pCANopenProject != null) {
					m_pCANopenProject.Dispose();
					m_pCANopenProject = null;
				}
				base.DisposeDriver();

				m_pResourceLock.Release();
			}
			catch (Exception e) {
				Misc.Utility.Alert(e);
				Exceptions.ExceptionLogger.WriteException(e);
			}
		}

		#endregion

		public IODPlatform Platform { get { return m_Platform; } }

		private IODPlatform m_Platform;
		/// <summary>
		/// Candidate set by CanChangeModel and adopted by ChangeModel.
		/// </summary>
		private IODPlatform m_TemporaryPlatform;

		/// <summary>
		/// Holds the full baseboard ID; SetModel masks only a copy of it when choosing the
		/// platform.
		/// </summary>
		int currentModelID;
		public int CurrentModelID { get { return currentModelID; } }

		/// <summary>
		/// Compares the full, unmasked ID, so upper bits must match the constants as well.
		/// </summary>
		public bool CurrentModelIsThunderLightning { 
			get {
				return (currentModelID == Defines.MODEL_ID_LT4201TAM)
					|| (currentModelID == Defines.MODEL_ID_LT4201TDM)
					|| (currentModelID == Defines.MODEL_ID_LT4301TAM)
					|| (currentModelID == Defines.MODEL_ID_LT4301TDM)
					|| (currentModelID == Defines.MODEL_ID_LT4000TAM)
					|| (currentModelID == Defines.MODEL_ID_LT4000TDM);
            }
        }


		/// <summary>
		/// IOツリーの構築
		/// </summary>
		/// <returns>
		/// 構築したIOツリーのルートノード(ドライバ管理クラスで確保)
		/// </returns>
		public IOTreeNode NeedToGetIOTree()
		{
			// Uses the root node data's ID as the driver ID when asking the base class for the
			// tree; null when there is no wrapper or no root data.
			if (m_pCANopenProject == null) return null;
			if (m_pCANopenProject._pIODNodeData == null) return null;
			return base.NeedToGetIOTree(m_pCANopenProject._pIODNodeData.ID);

		}

		/// <summary>
		/// 階層名取得
		/// </summary>
		/// <param name="level">階層</param>
		/// <returns>階層名</returns>
		public override string GetLevelName(int level)
		{
			// Names come from DRV_LVL_NAME, filled in the constructor; levels outside 0 to 3 get
			// an empty string.
			switch (level) {
				case (int)eLevel.eLvlProject:
				case (int)eLevel.eLvlNode:
				case (int)eLevel.eLvlPDO:
				case (int)eLevel.eLvlNWV:
					return(DRV_LVL_NAME[level]);
				default:
				break;
			}
			return(string.Empty);
		}

		/// <summary>
		/// エラーチェック
		/// </summary>
		/// <param name="level">このノードの階層</param>
		/// <param name="chainOfData">データチェイン</param>
		/// <param name="vartype">変数型</param>
		/// <param name="iotype">IO種別</param>
		/// <param name="numberOfArrayElements">配列要素数を表す整数値が格納される変数へのポインタ</param>
		/// <returns>返値0：正常。返値1以上：エラー。</returns>

		public override int CheckError(int level, IONodeData[] chainOfData, eIoVarType vartype,
		                               eIoInOutType iotype, int numberOfArrayElements)
		{
			// Needs m_Platform, which is set by SetModel or ChangeModel.
			return m_Platform.CheckError(level, chainOfData, vartype, iotype, numberOfArrayElements);
		}

		/// <summary>
		/// エラー文字列を返却する
		/// </summary>
		/// <param name="errorid">エラーのID(CheckError()の返却値)</param>
		/// <param name="ci"></param>
		/// <returns>エラーID</returns>
		public override string GetErrorString(int errorid, CultureInfo ci)
		{
			// errorid indexes the table directly, so it must be 0 to 6. The shared culture is
			// swapped to ci while the strings are read and then restored.
			CultureInfo culture = Misc.StringTbl.Culture;

			Misc.StringTbl.Culture = ci;
			string[] strTable = new string[] {
					                                 Misc.Messages.ERMSG_ERR_IO_NO_ERR ,		// NO_ERR
					                                 Misc.Messages.ERMSG_ERR_VAR_TYPE_BIT ,	// BIT type
					                                 Misc.Messages.ERMSG_ERR_VAR_TYPE_INT ,	// INT (WORD) type
					                                 Misc.Messages.ERMSG_ERR_IO_TYPE_IN ,		// INPUT terminal
					                                 Misc.Messages.ERMSG_ERR_IO_TYPE_OUT ,		// OUTPUT terminal
					                                 Misc.Messages.ERMSG_ERR_VAR_TYPE_ARY ,		// ARRAY type
					                                 Misc.StringTbl.ERR_SYNC_TIME ,				// CANopen Sync Period must longer than total communication time.
			                                 };

			Misc.StringTbl.Culture = culture;
			return strTable[errorid];
		}

		/// <summary>
		/// About情報表示処理
		/// </summary>
		/// <param name="owner"></param>
		/// <returns>表示結果</returns>
		public override DialogResult AboutDialog(IWin32Window owner)
		{
			// Each line is added only when the assembly has that attribute and its value is not
			// empty; with none present, the box shows only the caption.
			Assembly thisAsm = Assembly.GetExecutingAssembly();

			System.Reflection.AssemblyProductAttribute[] productAttrs = (System.Reflection.AssemblyProductAttribute[])thisAsm.GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), true);
			System.Reflection.AssemblyCompanyAttribute[] companyAttrs = (System.Reflection.AssemblyCompanyAttribute[])thisAsm.GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), true);
			System.Reflection.AssemblyCopyrightAttribute[] copyrightAttrs = (System.Reflection.AssemblyCopyrightAttribute[]) thisAsm.GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), true);
			System.Reflection.AssemblyFileVersionAttribute[] fileVerAttrs = (System.Reflection.AssemblyFileVersionAttribute[])thisAsm.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true);
			System.Reflection.AssemblyDescriptionAttribute[] descAttrs = (System.Reflection.AssemblyDescriptionAttribute[]) thisAsm.GetCustomAttributes(typeof(System.Reflection.AssemblyDescriptionAttribute), true);


			StringBuilder abouttxt = new StringBuilder();
			if (productAttrs.GetLength(0) != 0 && productAttrs[0].Product.Length != 0) {
				abouttxt.AppendFormat(norlatia.Misc.StringTbl.About_Name, productAttrs[0].Product);
				abouttxt.AppendLine();
			}
			if (companyAttrs.GetLength(0) != 0 && companyAttrs[0].Company.Length != 0) {
				abouttxt.AppendFormat(norlatia.Misc.StringTbl.About_Company, companyAttrs[0].Company);
				abouttxt.AppendLine();
			}
			if (copyrightAttrs.GetLength(0) != 0  && copyrightAttrs[0].Copyright.Length != 0) {
				abouttxt.AppendFormat(norlatia.Misc.StringTbl.About_Copyright, copyrightAttrs[0].Copyright);
				abouttxt.AppendLine();
			}
			if (fileVerAttrs.GetLength(0) != 0 && fileVerAttrs[0].Version.Length != 0) {
				abouttxt.AppendFormat(norlatia.Misc.StringTbl.About_FileVersion, fileVerAttrs[0].Version);
				abouttxt.AppendLine();
			}
			if (descAttrs.GetLength(0) != 0 && descAttrs[0].Description.Length != 0) {
				abouttxt.AppendFormat(norlatia.Misc.StringTbl.About_Description, descAttrs[0].Description);
				abouttxt.AppendLine();
			}

			return MessageBox.Show(owner, abouttxt.ToString(), norlatia.Misc.StringTbl.About_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}


		public override bool SetModel(int baseboardID)
		{
			currentModelID = baseboardID;
			// Only the low 16 bits choose the platform. For example, 0x00010900 masks to 0x0900,
			// which is 2304, so the LT4000 platform is chosen. The type test with "is" keeps an
			// existing platform of the right kind instead of replacing it.
			int modelID = baseboardID & 0xffff;
			if (modelID==2304) {
				if (!(m_Platform is IODPlatformLT4000)) {
					m_Platform = new IODPlatformLT4000(this, m_pCANopenProject);
				}
			} else {
				if (m_Platform is IODPlatformLT4000) {
					m_Platform = new IODPlatform(this, m_pCANopenProject);
				}
			}

			// for the time being
			if (m_Platform == null) {
				m_Platform = new IODPlatform(this, m_pCANopenProject);
			}

			return true;
		}

		/// <summary>
		/// 機種変更時の一時処理
		/// パーツの個数制限を越えるデータがある場合は、新しいデータで確保する
		/// (機種アップ時のみ。ダウンしてもデータは破棄しない)  
		/// </summary>
		/// <param name="baseboardID">機種ID</param>
		/// <param name="rootNode">ルートードデータ</param>
		/// <param name="owner"></param>
		/// <param name="ci">カルチャ情報</param>
		/// <returns>成否フラグ</returns>
		/// 
		public override bool CanChangeModel( int baseboardID, IONodeData rootNode, IWin32Window owner, CultureInfo ci)
		{
			// The limit check runs only when moving into the LT4000 platform; bHasCaution marks
			// that case.
			bool bHasCaution = false;
			m_TemporaryPlatform = null;
			int modelID = baseboardID & 0xffff;
			
			if (modelID == 2304) {
				// Exact type comparison: any type other than IODPlatformLT4000 itself counts as a
				// change.
				if (m_Platform.GetType() != typeof(IODPlatformLT4000)) {
					bHasCaution = true;
					m_TemporaryPlatform = new IODPlatformLT4000(this, m_pCANopenProject);
				}
			} else {
				if (m_Platform.GetType() != typeof(IODPlatform)) {
					m_TemporaryPlatform = new IODPlatform(this, m_pCANopenProject);
				}
			}


			// for the time being
			if (m_TemporaryPlatform == null) {
				if (m_Platform == null) {
					m_TemporaryPlatform = new IODPlatform(this, m_pCANopenProject);
				} else {
					m_TemporaryPlatform = m_Platform;
				}
			}

			// 上限値違反とならないかどうかを判定する
			return !bHasCaution || m_TemporaryPlatform.CheckErrorOnModelChange(rootNode, owner, ci);
		}

		/// <summary>
		/// 機種変更時の処理
		/// パーツの個数制限を越えるデータがある場合は、新しいデータで確保する
		/// (機種アップ時のみ。ダウンしてもデータは破棄しない)  
		/// </summary>
		/// <param name="baseboardID">機種ID</param>
		/// <param name="oldRootNode">ルートードデータ</param>
		/// <param name="newRootNode">ルートードデータ</param>
		/// <returns>成否フラグ</returns>
		/// 
		public override bool ChangeModel( int baseboardID, IONodeData oldRootNode, out IONodeData newRootNode)
		{
			// Depends on CanChangeModel having run first to set m_TemporaryPlatform; newRootNode
			// is always null, so the host keeps the existing tree.
			m_Platform = m_TemporaryPlatform;
			
			m_Platform.OnModelChange();
			newRootNode = null;
			return true;
		}

		public override void UpdateDriverID(int drvID)
		{
			// Also writes the new ID onto the root saved by ShowDriverSetup, if setup has been
			// shown.
			base.UpdateDriverID(drvID);
			if (m_pRootNode == null) return;
			m_pRootNode.Data.ID = drvID;
		}
	
		public static bool _CheckDriver()
		{
			// The result comes entirely from the integrity checker.
			Misc.IntegrityChecker checker = new Misc.IntegrityChecker();
			return checker.Check();
		}

		/// <summary>
		/// 外部I/O拡張装置IDの取得
		/// </summary>
		/// <param name="baseboardID">基板ID</param>
		/// <param name="supportMachineType">支援対象機種</param>
		/// <returns>外部I/O拡張装置ID</returns>
		public override int GetExtenalIoBoardID(int baseboardID, long supportMachineType) { return EX_IO_BOARD_ID; }

		/// <summary>
		/// 階層
		/// </summary>
		public enum eLevel
		{
			/// <summary>
			/// Values double as indices into chainOfData and DRV_LVL_NAME, and their names are the
			/// string-table keys for the level names.
			/// </summary>
			eLvlProject = 0,
			eLvlNode = 1,
			eLvlPDO = 2,
			eLvlNWV = 3
		}
	}
}
