// Stand-in for the host tool's IO-driver SDK (ComSystem.IODriver.Library), which cannot be had here.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ComSystem.IODriver.Library
{
	/// <summary>Base class of an IO driver, as the host calls it.</summary>
	public abstract class IodManagerBase
	{
		public enum CaptionType
		{
			eCaptionName,
			eCaptionPath,
			CT_NODEID,
			CT_NICKANME,
			CT_DEVICE,
			DICTIONARY_EXPORT,
			PRINT
		}

		public static string DocumentRoot { get; set; }

		public static int ConvertStoredUnassignedVarID(ushort varId) { throw new NotImplementedException(); }

		public virtual string GetDriverName(CultureInfo ci) { return string.Empty; }
		public virtual IODriverIdentity GetDriverIdentity() { return null; }
		public virtual int LevelCount { get { return 0; } }
		public virtual int GetChildrenCount(int level, IONodeData[] chainOfData) { return 0; }
		public virtual IONodeData CreateNodeData(int level, int index) { return null; }
		public virtual IONodeData CreateNodeData(int level, int index, byte[] bytes) { return null; }
		public virtual bool SetDefaultToNode(int level, IONodeData[] chainOfData, int index) { return false; }
		public virtual bool ShowDriverSetup(Control parentControl, IOTreeNode rootNode) { return false; }
		public virtual void Reload(int drvid) { }
		public virtual bool Clear() { return false; }
		public virtual string GetCaption(int level, IONodeData[] chainOfData, CaptionType type) { return string.Empty; }
		public virtual string GetIECAddress(int level, IONodeData[] chainOfData) { return string.Empty; }
		public virtual Image GetImage(int level, IONodeData[] chainOfData) { return null; }
		public virtual bool GetTerminalType(int level, IONodeData[] chainOfData, out eIoVarType vartype, out eIoInOutType iotype)
		{
			vartype = eIoVarType.eIoVarTypeInvalid;
			iotype = eIoInOutType.eInvalid;
			return false;
		}
		public virtual bool SetConfigData(byte[] data) { return false; }
		public virtual byte[] GetConfigData() { return null; }
		public virtual string ConfigFilename { get; set; }
		public virtual void Validate() { }
		public virtual void CancelEditing() { }
		public virtual void DisposeDriver() { throw new NotImplementedException(); }
		public virtual string GetLevelName(int level) { return string.Empty; }
		public virtual int CheckError(int level, IONodeData[] chainOfData, eIoVarType vartype, eIoInOutType iotype, int count) { return 0; }
		public virtual string GetErrorString(int errorid, CultureInfo ci) { return string.Empty; }
		public virtual DialogResult AboutDialog(IWin32Window owner) { return DialogResult.None; }
		public virtual bool SetModel(int baseboardID) { return false; }
		public virtual bool CanChangeModel(int baseboardID, IONodeData rootNode, IWin32Window owner, CultureInfo ci) { return false; }
		public virtual bool ChangeModel(int baseboardID, IONodeData oldRootNode, out IONodeData newRootNode) { newRootNode = null; return false; }
		public virtual void UpdateDriverID(int drvID) { throw new NotImplementedException(); }
		public virtual int GetExtenalIoBoardID(int baseboardID, long supportMachineType) { return 0; }

		public IOTreeNode NeedToGetIOTree(int driverId) { throw new NotImplementedException(); }
		public void NeedToUpdateNode(int driverId, int level, IONodeData[] chainOfData, IONodeData data, bool a, bool b) { throw new NotImplementedException(); }
		public void NeedToDeleteNode(int driverId, int level, IONodeData[] chainOfData) { throw new NotImplementedException(); }
		public void GetLogicSystemInfoBit(int id, out bool value) { throw new NotImplementedException(); }
		public void GetLogicSystemInfoDWord(int id, out uint value) { throw new NotImplementedException(); }
	}
}
