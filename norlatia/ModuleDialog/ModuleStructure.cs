/*
 * Edits the module lineup of a modular device and shows a summary of its four PDO groups. The left
 * tree lists the modules the handler supports. Modules reach the ModuleView by dragging or
 * double-clicking, and the buttons add, delete or move them. The view's structure-change events
 * are routed to InsertModule, MoveModules or DeleteModule. Each of these asks
 * ModuleStructureHandler first and touches the view only when the handler accepts. After a change,
 * the global interrupt checkboxes and the bound PDO table are re-read from the device.
 * m_bSkipEvents is raised while code sets checkboxes, so their CheckedChanged handlers do not
 * write back or remap.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;

using Microsoft.VisualBasic;

using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.Misc;
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI;
using norlatia.LORMENEX_Configuration;
using norlatia.Misc;

namespace ModuleDialog
{
    public partial class ModuleStructure : Form
    {
        /// <summary>delegate method for backdoor bypassing to non-module device configuration</summary>
        /// <param name="pCurrent">current Node</param>
        /// <param name="pParent">control as the handle provider when a MessageBox is required</param>
        /// <returns>New Node or the same Node if modification wasn't succesfull</returns>
        public delegate NodeWrapper NonModularConfigCallback(NodeWrapper pCurrent, Control pParent);

        /// <summary>
        /// Object indices, always read and written at subindex 0. They hold the global digital and
        /// analog interrupt flags that InitGlobalInterruptCheckBox reads and
        /// SetFromGlobalInterruptCheckBox writes.
        /// </summary>
        private const ushort GLOBAL_DIG_INTERRUPT = 0x6005;
        private const ushort GLOBAL_ANA_INTERRUPT = 0x6423;

        /// <summary>
        /// Created from the owner node's EDS key in the constructor and loaded with images in
        /// ModuleStructure_Load. It feeds the module view and supplies the custom-image flag passed
        /// to module configuration.
        /// </summary>
        private CustomImageProvider m_pImageProvider;

        /// <summary>
        /// The device being edited. btnMore_Click replaces it when the non-modular callback hands
        /// back a different node, so anything read through it follows that swap.
        /// </summary>
        private ModularDevice m_pModularDevice = null;
        private NodeWrapper m_pCurrentWrapper = null;
       
        /// <summary>
        /// Every structural change and lookup goes through this handler before the view is touched.
        /// It is rebuilt whenever m_pModularDevice is replaced.
        /// </summary>
        private ModuleStructureHandler m_pHandler;
        private NonModularConfigCallback m_evtNonModularCallback;
        private Control[,] m_aryControls = new Control[6, 5];
        /// <summary>
        /// True while code itself changes checkbox states. The CheckedChanged handlers test it, so
        /// programmatic updates neither write interrupt objects nor trigger a remap.
        /// </summary>
        private bool m_bSkipEvents = false;
        
        /// <summary>
        /// Read through the current device on every access, so after btnMore_Click swaps the device
        /// this returns the new device's PDO handler without further bookkeeping.
        /// </summary>
        private AutoPDOHandler m_pAutoPDOHandler
        {
            get
            {
                return m_pModularDevice._pPDOhandler;
            }
        }

        public NodeWrapper _pCurrentWrapper
        {
            get 
            {
                return m_pCurrentWrapper;
            }
        }

        /// <summary>
        /// The order here matters. The handler exists before the controls are built. The image
        /// provider needs the owner node. The three PDO calls run last, once the binding sources
        /// and table cells exist.
        /// </summary>
        public ModuleStructure(NonModularConfigCallback pNonModularCallback, ModularDevice pModularDevice)
        {
            if (DesignMode)
            {
                InitializeComponent();
                return;
            }

            m_pModularDevice = pModularDevice;
            m_pHandler = new ModuleStructureHandler(pModularDevice);
            InitializeComponent();

            // connect
            m_pCurrentWrapper = pModularDevice._pOwnerNode;
            m_pImageProvider = ImageProviderCreator.Create(m_pCurrentWrapper._str_EDS_Key);
                        
            m_evtNonModularCallback = pNonModularCallback;
            ctrlNodeInfoPanel.p_Node = m_pCurrentWrapper;

            // Checked unless the stored sort method is InPDO. The flag keeps
            // chkSortObjects_CheckedChanged from firing, which would otherwise store InNode and
            // call MapAndRemove during construction.
            m_bSkipEvents = true;
            chkSortObjects.Checked = pModularDevice._eObjectSortMethod != ObjectSortMethod.InPDO;
            m_bSkipEvents = false;

            // SetBinding fills each source with its PDO holder, and CollectPDOControls attaches
            // the table cells to those sources. UpdatePDOInfo then refreshes the values and
            // enables or disables each row.
            SetBinding();
            CollectPDOControls();
            UpdatePDOInfo();
        }


#region ControlEventhandlers

        /// <summary>
        /// Add, Move and Remove are forwarded with the positions carried in the event arguments.
        /// Any other action is ignored. The target methods call back into pnlModuleView only after
        /// the handler accepts.
        /// </summary>
        private void ModuleStructureChangedCallBack(object sender, ModuleView.ModuleStructureEventArgs e)
        {
            switch (e._eAction)
            {
                case ModuleView.ModuleStructureEventArgs.ModuleAction.Add:
                    InsertModule(e._usModuleID, e._usPosition);
                    break;
                
                case ModuleView.ModuleStructureEventArgs.ModuleAction.Move:
                    MoveModules(e._usOldPosition, e._usPosition);
                    break;
                    
                case ModuleView.ModuleStructureEventArgs.ModuleAction.Remove:
                    DeleteModule(e._usPosition);
                    break;
            }
        }

        /// <summary>
        /// When moving toward a later slot, the target is reduced by one before the handler is
        /// asked. The view is then told usPos + 1. Example: from 2 to 5 gives usPos 4, and the view
        /// gets 5. From 5 to 2 gives usPos 2, and the view gets 3.
        /// </summary>
        private void MoveModules(ushort usPositionFrom, ushort usPositionTo)
        {
            ushort usPos = (ushort)((usPositionFrom < usPositionTo) ? usPositionTo - 1 : usPositionTo);

            bool bRemove = false;
            bool bWarning = false;

            ModularDevice.ErrorInformation pErrors;

            // The loop repeats only for VariableAssigned once the user agrees, retrying with
            // bRemove set. OK and Warnings fall through to the break below, and every other code
            // returns.
            while (true)
            {
                switch (m_pHandler.MoveModules(usPositionFrom, usPos, bRemove, out pErrors))
                {
                    case ModuleStructureHandler.Code.OK:
                        bWarning = false;
                        break; // GOOD

                    case ModuleStructureHandler.Code.Warnings:
                        bWarning = true;
                        break; // Warning has occured

                    // Answering No abandons the whole move, so neither the handler nor the view
                    // changes. Yes retries the same move with permission to drop the assigned
                    // variables.
                    case ModuleStructureHandler.Code.VariableAssigned:
                        if (DialogResult.No == Utility.ShowQueryContinueMessage(this, Messages.ERMSG_MSG_REMOVE_TERMINAL_WITH_VAR))
                        {
                            return; // cancel the removing
                        }
                        bRemove = true;
                        continue;

                    case ModuleStructureHandler.Code.IllegalID:
                        // ignore if moved position is illegal
                        return;

                    case ModuleStructureHandler.Code.AddressGap:
                        // IOmapping problem
                        Utility.ShowErrorMessage(this, Messages.ERMSG_MOD_ADDRESS_GAP);
                        return;

                    // A failure here ends the dialog. DialogResult is set to Cancel before Close,
                    // so ModuleStructure_FormClosing sees a cancellation.
                    case ModuleStructureHandler.Code.CoBrickError:
                        // maybe CoBrick failed remapping of IO objects (EwentRegister fault etc.)
                        Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        return;

                    // Unlisted codes, IOPointWarning and MaxModuleError all take this path: an
                    // error message, then the dialog closes with Cancel.
                    default:
                    case ModuleStructureHandler.Code.IOPointWarning:
                    case ModuleStructureHandler.Code.MaxModuleError:
                        // error occured
                        Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        return;
                }
                // Reached only after OK or Warnings, so it leaves the retry loop with pErrors
                // filled by the last handler call.
                break;
            }

            // The view is moved only after the handler succeeds, so the picture always follows the
            // device's accepted layout.
            pnlModuleView.MoveModules(usPositionFrom, (ushort)(usPos + 1));
            
            // treat warnings here (automatic variable shifting)
            if (bWarning)
            {
                // Warning boxes appear only after the view has been updated, so the user sees the
                // new order while reading them.
                ProcessErrorInformation(pErrors);   
            }

            // A move can add or remove the interrupt objects, so the checkboxes are re-read from
            // the device.
            InitGlobalInterruptCheckBox();
        }

        /// <summary>
        /// The position is 1-based, as the name says, and is passed unchanged to both the handler
        /// and the view. Only OK and Warnings change anything. CoBrickError and unlisted codes
        /// close the dialog with Cancel. Every other failure shows its own message and leaves the
        /// lineup as it was.
        /// </summary>
        private void InsertModule(ushort usModuleID, ushort usPosition1based)
        {
            ModularDevice.ErrorInformation pErrors;
            bool bWarning = false;

            switch (m_pHandler.InsertModule(usModuleID, usPosition1based, out pErrors))
            {
                case ModuleStructureHandler.Code.OK:
                    pnlModuleView.InsertModule(usModuleID, m_pHandler.GetName(usModuleID), usPosition1based);

                    if (bWarning)
                    {
                        ProcessErrorInformation(pErrors);
                    }

                    InitGlobalInterruptCheckBox();
                    // The PDO table is refreshed only when the device has a PDO handler. The
                    // checkbox refresh above runs either way.
                    if (m_pAutoPDOHandler != null)
                    {
                        UpdatePDOInfo();
                    }
                    break;

                case ModuleStructureHandler.Code.Warnings:
                    bWarning = true;
                    // Warnings shares the whole success path. It only sets bWarning first, so the
                    // warning boxes follow the view update.
                    goto case ModuleStructureHandler.Code.OK;

                case ModuleStructureHandler.Code.IllegalID:
                    break;

                case ModuleStructureHandler.Code.CoBrickError:
                    // Same closing behaviour as the default case below, using the message variant
                    // that also checks disk space.
                    Utility.ShowErrorMessageWithDiskspaceCheck(this, Messages.ERMSG_UNKNOWN_ERROR);
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    break;

                case ModuleStructureHandler.Code.BadModule:
                    // CoBrick failed crating message info
                    Utility.ShowErrorMessage(this, Messages.ERMSG_MODULE_BAD);
                    break;

                case ModuleStructureHandler.Code.TooManyObjects:
                    // CoBrick failed crating message info
                    Utility.ShowErrorMessage(this, Messages.ERMSG_MODULE_TOOMANYOBJ);
                    break;

                case ModuleStructureHandler.Code.TooManyModules:
                    // CoBrick firmware is only capable of 7 modules
                    Utility.ShowErrorMessage(this, Messages.ERMSG_MODULE_LORMENEX_7);
                    break;

                case ModuleStructureHandler.Code.TooMuchConsumption:
                    Utility.ShowErrorMessage(this, Messages.ERMSG_MODULE_LORMENEX_CONS);
                    break;

                case ModuleStructureHandler.Code.TooManyInput:
                    Utility.ShowErrorMessage(this, Messages.ERMSG_MODULE_LORMENEX_MANY_IN);
                    break;

                case ModuleStructureHandler.Code.TooManyOutput:
                    Utility.ShowErrorMessage(this, Messages.ERMSG_MODULE_LORMENEX_MANY_OUT);
                    break;

                case ModuleStructureHandler.Code.AddressGap:
                    Utility.ShowErrorMessage(this, Messages.ERMSG_MOD_ADDRESS_GAP);
                    break;

                default:
                    Utility.ShowErrorMessageWithDiskspaceCheck(this, Messages.ERMSG_UNKNOWN_ERROR);
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    break;
            }
        }

        /// <summary>
        /// Method returns a comma separated list of position of modules
        /// </summary>
        private string GetPositionListingText(List<IModularUnit> lstModules)
        {
            // Joins positions with commas and no spaces. A comma is added only once the builder is
            // non-empty. Modules at positions 1, 3 and 4 give "1,3,4", and an empty list gives an
            // empty string.
            StringBuilder pStringBuilder = new StringBuilder();

            foreach (IModularUnit pModule in lstModules)
            {
                if (pStringBuilder.Length != 0)
                {
                    pStringBuilder.Append(',');
                }
                pStringBuilder.Append((pModule._iPosition).ToString());
            }

            return pStringBuilder.ToString();
        }

        private string GetPositionListingText(List<int> lstModules)
        {
            // Same joining rule as the overload above, but over bare integers. For example [2, 6]
            // gives "2,6".
            StringBuilder pStringBuilder = new StringBuilder();

            foreach (int iPosition in lstModules)
            {
                if (pStringBuilder.Length != 0)
                {
                    pStringBuilder.Append(',');
                }
                pStringBuilder.Append(iPosition.ToString());
            }

            return pStringBuilder.ToString();
        }

        private void ProcessErrorInformation(ModularDevice.ErrorInformation pErrors)
        {
            // One message box is shown per warning code, in the order the list returns them.
            // IOMapping_VariableLocation, Warnings and any code not listed here produce nothing.
            List<InsertModuleCode> lstWarnings = pErrors.GetWarnings();

            foreach (var code in lstWarnings)
            {
                switch (code)
                {
                    case InsertModuleCode.VariableLocation:

                        Utility.ShowWarningMessage(this, Messages.ERMSG_NORLATIA_VariableLocation);

                        break;

                    case InsertModuleCode.IOMapping:

                        Utility.ShowWarningMessage(this, Messages.ERMSG_MODULE_NOPDOSPACE);

                        break;

                    case InsertModuleCode.ForceEnabled:

                        // The message is filled with the comma list of the modules whose enable
                        // state was forced.
                        Utility.ShowWarningMessage(this, String.Format(Messages.ERMSG_FORCE_ENABLED_MODULES, GetPositionListingText(pErrors.m_lstForceEnabledModules)));

                        break;

                    case InsertModuleCode.SemiStaticForceEnabled:

                        // Names the node that owns the warning PDO reported in pErrors.
                        Utility.ShowWarningMessage(this, String.Format(Messages.ERMSG_MOD_ENABLE_ALL_SEMISTATIC, pErrors._pWarningPDO._strNodeName));

                        break;

                    case InsertModuleCode.IOMapping_VariableLocation:
                        break;

                    case InsertModuleCode.Warnings:
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same confirm-and-retry loop as MoveModules. Unlike MoveModules, every failure
        /// here only shows a message and returns, with the dialog left open and the view unchanged.
        /// </summary>
        private void DeleteModule(ushort usPos)
        {
            ModularDevice.ErrorInformation pErrors;
            bool bRemove = false;
            bool bWarning = false;

            while (true)
            {
                switch (m_pHandler.DeleteModule(usPos, bRemove, out pErrors))
                {
                    case ModuleStructureHandler.Code.OK:
                        bWarning = false;
                        break; // GOOD

                    case ModuleStructureHandler.Code.Warnings:
                        bWarning = true;
                        break; // Warning has occured

                    case ModuleStructureHandler.Code.VariableAssigned:
                        if (DialogResult.No == Utility.ShowQueryContinueMessage(this, Messages.ERMSG_MSG_REMOVE_TERMINAL_WITH_VAR))
                        {
                            return; // cancel the removing
                        }

                        bRemove = true;
                        continue;

                    case ModuleStructureHandler.Code.IllegalPos:
                        // ignore illegal position
                        return;

                    case ModuleStructureHandler.Code.AddressGap:
                        // IOmapping problem
                        Utility.ShowErrorMessage(this, Messages.ERMSG_MOD_ADDRESS_GAP);
                        return;

                    case ModuleStructureHandler.Code.CoBrickError:
                        // maybe CoBrick faild remapping of IO objects (EwentRegister fault etc.)
                        Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                        return;

                    // IllegalID and unlisted codes share one path. The view is not touched, so it
                    // keeps showing the module the handler refused to delete.
                    default:
                    case ModuleStructureHandler.Code.IllegalID:
                        // error occured
                        Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                        return; // DON'T delte module manual
                }
                break;
            }

            // The module leaves the view only after the handler has removed it from the device.
            // After that, warnings are shown and the checkboxes and PDO table are refreshed.
            pnlModuleView.RemoveModule(usPos);
            
            if (bWarning)
            {
                ProcessErrorInformation(pErrors);
            }

            InitGlobalInterruptCheckBox();
            if (m_pAutoPDOHandler != null)
            {
                UpdatePDOInfo();
            }
        }

        /// <summary>
        /// Walks every cell except the last column, where the designer puts the PDO dialog buttons.
        /// SetControlAttributes then skips the header row and the label column. Run it once: a
        /// second Binding on the same Text property is rejected by a control's DataBindings
        /// collection.
        /// </summary>
        private void CollectPDOControls()
        {
            // Collect control cells for DataBinding
            for (int row = 0; row < tblLayoutPanel.RowCount; row++)
            {
                for (int col = 0; col < tblLayoutPanel.ColumnCount - 1; col++)
                {
                    Control ctrControl = tblLayoutPanel.GetControlFromPosition(col, row);

                    SetControlAttributes(col, row, ctrControl);
                }
            }
        }

        /// <summary>
        /// Rows 1 to 4 stand for DIN, DOUT, AIN and AOUT. A group whose PDO length is 0 has its
        /// whole row greyed, including its dialog button, and a non-zero length enables the row
        /// again. Row 0 is skipped by the continue.
        /// </summary>
        private void DisableControlsForPDOGroups()
        {
            // now disable group of unSupported PDOs by NORLATIA
            for (int row = 0; row < tblLayoutPanel.RowCount; row++)
            {
                bool bDisable = false;

                switch (row)
                {
                    case 1:

                        if (m_pAutoPDOHandler.DIN_PDOs._iLength == 0)
                        {
                            bDisable = true;
                        }
                        break;

                    case 2:

                        if (m_pAutoPDOHandler.DOUT_PDOs._iLength == 0)
                        {
                            bDisable = true;
                        }
                        break;

                    case 3:

                        if (m_pAutoPDOHandler.AIN_PDOs._iLength == 0)
                        {
                            bDisable = true;
                        }
                        break;

                    case 4:

                        if (m_pAutoPDOHandler.AOUT_PDOs._iLength == 0)
                        {
                            bDisable = true;
                        }
                        break;

                    default:
                        continue;
                }

                for (int col = 0; col < tblLayoutPanel.ColumnCount; col++)
                {
                    Control pControl = tblLayoutPanel.GetControlFromPosition(col, row);

                    if (pControl != null)
                    {
                        pControl.Enabled = !bDisable;
                    }

                }
            }
        }

        #region PDO handling

        /// <summary>
        /// Each binding source holds exactly one item, the current PDO holder for its group.
        /// Calling this again after a device swap points the existing cell bindings at the new
        /// holders.
        /// </summary>
        private void SetBinding()
        {
            tblLayoutPanel.SuspendLayout();
            binPDO_DIN.Clear();
            binPDO_AIN.Clear();
            binPDO_DOUT.Clear();
            binPDO_AOUT.Clear();

            binPDO_DIN.Add(m_pAutoPDOHandler.DIN_PDOs);
            binPDO_AIN.Add(m_pAutoPDOHandler.AIN_PDOs);
            binPDO_DOUT.Add(m_pAutoPDOHandler.DOUT_PDOs);
            binPDO_AOUT.Add(m_pAutoPDOHandler.AOUT_PDOs);

            tblLayoutPanel.ResumeLayout();
        }

        /// <summary>
        /// The row picks the source: 1 DIN, 2 DOUT, 3 AIN, 4 AOUT. The column picks the property: 1
        /// length, 2 mode, 3 cycle, 4 inhibit, 5 event. Example: label18 sits at column 3, row 2,
        /// so its Text shows _iCycle from binPDO_DOUT. Cells outside those ranges, or empty cells,
        /// stay unbound.
        /// </summary>
        private void SetControlAttributes(int iColIndex, int iRowIndex, Control ctrControl)
        {
            if (ctrControl != null)
            {
                // add Databinding
                BindingSource pSource = null;
                string strTarget;
                string strValue;

                switch (iRowIndex)
                {
                    case 1:
                        pSource = binPDO_DIN;
                        break;
                    case 2:
                        pSource = binPDO_DOUT;
                        break;
                    case 3:
                        pSource = binPDO_AIN;
                        break;
                    case 4:
                        pSource = binPDO_AOUT;
                        break;
                    default:
                        return;
                }

                strTarget = string.Empty;
                strValue = string.Empty;

                switch (iColIndex)
                {
                    case 1:
                        strTarget = "Text";
                        strValue = "_iLength";
                        break;
                    case 2:
                        strTarget = "Text";
                        strValue = "_strMode";
                        break;
                    case 3:
                        strTarget = "Text";
                        strValue = "_iCycle";
                        break;
                    case 4:
                        strTarget = "Text";
                        strValue = "_iInhibit";
                        break;
                    case 5:
                        strTarget = "Text";
                        strValue = "_iEvent";
                        break;
                    default:
                        return;
                }

                // Formatting is enabled so numeric values convert to Text. A null value shows the
                // text from StringTbl.
                Binding pBinding = new Binding(strTarget, pSource, strValue, true);
                pBinding.NullValue = StringTbl.MOD_PDO_INFO_NULL;

                ctrControl.DataBindings.Add(pBinding);
            }
        }

        private void UpdatePDOInfo()
        {
            // The lists are refreshed before ResetBindings so the labels re-read the new values
            // (Mono's ResetCurrentItem leaves bound labels as they were), and the enable state
            // then uses the new lengths.
            m_pAutoPDOHandler.RefreshPDOLists();
            // Passing false tells the bindings that only values changed, not the item's property
            // layout.
            binPDO_DIN.ResetBindings(false);
            binPDO_AIN.ResetBindings(false);
            binPDO_DOUT.ResetBindings(false);
            binPDO_AOUT.ResetBindings(false);
            
            DisableControlsForPDOGroups();
        }

#endregion

        /// <summary>
        /// Both objects are written together whenever either checkbox changes: 1 when checked, 0
        /// when not. An object the device lacks is skipped.
        /// </summary>
        private void SetFromGlobalInterruptCheckBox()
        {
            if (!m_bSkipEvents)
            {
                var dvInformation = m_pModularDevice._pDeviceInformation;

                CANObjectWrapper pWrapper;

                // set Digital
                pWrapper = dvInformation.GetCANObjectWrapper(GLOBAL_DIG_INTERRUPT, 0x00);

                if (pWrapper != null)
                {
                    pWrapper.SetObjectValueUint32((uint)(chkDigitalGlobal.Checked ? 1 : 0));
                }

                // set Analog
                pWrapper = dvInformation.GetCANObjectWrapper(GLOBAL_ANA_INTERRUPT, 0x00);

                if (pWrapper != null)
                {
                    pWrapper.SetObjectValueUint32((uint)(chkAnalogGlobal.Checked ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Missing objects disable their checkbox. A missing digital object shows it checked, and a
        /// missing analog object shows it unchecked. The finally clears the skip flag even if a
        /// lookup throws, so the checkboxes keep working afterwards.
        /// </summary>
        private void InitGlobalInterruptCheckBox()
        {
            var dvInformation = m_pModularDevice._pDeviceInformation;

            CANObjectWrapper pWrapper;
            try
            {
                m_bSkipEvents = true;

                // set Digital
                pWrapper = dvInformation.GetCANObjectWrapper(GLOBAL_DIG_INTERRUPT, 0x00);

                if (pWrapper != null)
                {
                    chkDigitalGlobal.Enabled = true;
                    chkDigitalGlobal.Checked = pWrapper._ulObjValui != 0;
                }
                else
                {
                    chkDigitalGlobal.Enabled = false;
                    chkDigitalGlobal.Checked = true;
                }

                // set Analog
                pWrapper = dvInformation.GetCANObjectWrapper(GLOBAL_ANA_INTERRUPT, 0x00);

                if (pWrapper != null)
                {
                    chkAnalogGlobal.Enabled = true;
                    chkAnalogGlobal.Checked = pWrapper._ulObjValui != 0;
                }
                else
                {
                    chkAnalogGlobal.Enabled = false;
                    chkAnalogGlobal.Checked = false;
                }
            }
            finally
            {
                m_bSkipEvents = false;
            }
        }

        /// <summary>
        /// True opens RPDODialog and false opens TPDODialog. The output buttons pass true and the
        /// input buttons pass false. A COMException skips the refresh, while any other exception
        /// propagates. After a normal close the table is refreshed whatever the user chose.
        /// </summary>
        private void OpenPDOdialog(bool bIsRxPDO, PDOSettingHolder pPDO_Settings) // true = RxPDO, false = TxPDO
        {
            try
            {
                Form pDlg;

                if (!bIsRxPDO)
                {
                    pDlg = new TPDODialog(pPDO_Settings);
                }
                else
                {
                    pDlg = new RPDODialog(pPDO_Settings);
                }

                pDlg.ShowDialog(this);
            }
            catch (COMException)
            {
                // nothing to do since we dosen't need to update data
                return;
            }

            if (m_pAutoPDOHandler != null)
            {
                UpdatePDOInfo();
            }
        }

#endregion

#region Control Methods

        /// <summary>
        /// Builds the visible state. The tree is filled first. Then images load from a folder next
        /// to the user catalog, named by the handler. Then the view base is set, flagged when the
        /// image provider is a LORMENEXImageProvider. Modules already connected are added in the
        /// handler's list order, and finally the checkboxes are read.
        /// </summary>
        private void ModuleStructure_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                FillTreeView();
                m_pImageProvider.Load(Path.Combine(Path.GetDirectoryName(NORLATIAConfig._strSourceCatalogUser), m_pHandler.GetModuleImageFolderName()));
                pnlModuleView.SetBase(m_pHandler._strCatalogKey, m_pHandler.GetIcon(), m_pImageProvider, m_pImageProvider is LORMENEXImageProvider);

                foreach (ushort usModuleID in m_pHandler._lstConnectedModules)
                {
                    pnlModuleView.AddModule(usModuleID, m_pHandler.GetName(usModuleID));
                }

                InitGlobalInterruptCheckBox();

                btnHelp.SetForm(this);
            }
        }

        /// <summary>
        /// Cunstruct treeview contents
        /// </summary>
        private void FillTreeView()
        {
            // Sort by type and then add to TreeView
            bool bToolTipVisible = false;

            // Builds a 4-bit mask from which IO sizes are non-zero (bits 1, 2, 4, 8 for sizes 0 to
            // 3). Masks 1, 2, 3, 4, 8 and 12 select category nodes 0 to 5, and anything else goes
            // to node 6. Example: sizes {8, 8, 0, 0} give mask 3, so the module goes to Nodes[2].
            // All inserts happen before any removal, because the indices assume all seven
            // categories are present.
            foreach (Module pMod in m_pHandler._dicSupportedModules.Values)
            {
                ushort usTreeNodeValue = 0;
                usTreeNodeValue += (ushort)((pMod._aryIO_Sizes[0] > 0) ? 1 : 0);
                usTreeNodeValue += (ushort)((pMod._aryIO_Sizes[1] > 0) ? 2 : 0);
                usTreeNodeValue += (ushort)((pMod._aryIO_Sizes[2] > 0) ? 4 : 0);
                usTreeNodeValue += (ushort)((pMod._aryIO_Sizes[3] > 0) ? 8 : 0);

                TreeNode pTreeModule = new TreeNode(pMod.bstrProductName);
                pTreeModule.Tag = pMod;

                // If any module carries a comment, tooltips are turned on for the whole tree at
                // the end.
                if (pMod._stModuleCommends != null &&
                    pMod._stModuleCommends.Length > 0)
                {
                    bToolTipVisible = true;
                    pTreeModule.ToolTipText = pMod._stModuleCommends;
                }

                switch (usTreeNodeValue)
                {
                    case 0x01:
                        trModules.Nodes[0].Nodes.Add(pTreeModule);
                        break;
                    case 0x02:
                        trModules.Nodes[1].Nodes.Add(pTreeModule);
                        break;
                    case 0x03:
                        trModules.Nodes[2].Nodes.Add(pTreeModule);
                        break;
                    case 0x04:
                        trModules.Nodes[3].Nodes.Add(pTreeModule);
                        break;
                    case 0x08:
                        trModules.Nodes[4].Nodes.Add(pTreeModule);
                        break;
                    case 0x0C:
                        trModules.Nodes[5].Nodes.Add(pTreeModule);
                        break;
                    default:
                        trModules.Nodes[6].Nodes.Add(pTreeModule);
                        break;
                }
            }

            // Delete empty nodes
            bool bDeleted;
            // Removes one empty category per pass and restarts the enumeration. Removing a node
            // while a foreach is still walking the same collection is not allowed, so each pass
            // breaks out first.
            do
            {
                bDeleted = false;
                foreach (TreeNode pNode in trModules.Nodes)
                {
                    if (pNode.Nodes.Count == 0)
                    {
                        pNode.Remove();
                        bDeleted = true;
                        break;
                    }
                }
            } while (bDeleted);

            trModules.ShowNodeToolTips = bToolTipVisible;
        }

        /// <summary>
        /// Only nodes whose Tag is a Module start a drag, which excludes the category nodes. The
        /// payload carries just the module number, and the drop handling lives in ModuleView.
        /// </summary>
        private void trModules_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode pNode = e.Item as TreeNode;

            if ((pNode != null) && pNode.Tag is Module)
            {
                trModules.SelectedNode = pNode;
                DoDragDrop(new ModuleView.ModuleIDAdd(((Module)pNode.Tag).wModuleNo), DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Inserts the selected tree module at the view's selected position. Nothing happens when
        /// no module node is selected. trModules_DoubleClick reuses this handler.
        /// </summary>
        private void btnAddModule_Click(object sender, EventArgs e)
        {
            TreeNode pNode = trModules.SelectedNode;

            if (pNode != null)
            {
                if (pNode.Tag is Module)
                {
                    Module pModule = (Module)pNode.Tag;
                    InsertModule(pModule.wModuleNo, this.pnlModuleView._usSelectedPos);
                }
            }
        }

        private void btnDeleteModule_Click(object sender, EventArgs e)
        {
            // The selected position goes to the handler as is. Position 0 is kept away by
            // pnlModuleView__evtSelectionChanged disabling this button.
            DeleteModule(this.pnlModuleView._usSelectedPos);
        }

        private void ModuleStructure_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Blocks a cancelling close while the Cancel button is disabled. This also applies
            // when error paths set Cancel and call Close.
            if (this.DialogResult == DialogResult.Cancel &&
                !btnCancel.Enabled)
            {
                e.Cancel = true;
            }
        }


        /// <summary>
        /// The manual-mapping question is asked at most once per device, since the answered flag is
        /// set before the box appears. Yes unchecks chkSortObjects, whose handler then stores InPDO
        /// with no remap. Otherwise, if sorting is still checked, the objects are remapped and the
        /// error information is discarded.
        /// </summary>
        private void SortMappedObjects()
        {
            if (m_pModularDevice._bManualObjectMapping &&
                chkSortObjects.Checked &&
                !m_pModularDevice._bSortModeHasBeenAnswered)
            {
                m_pModularDevice._bSortModeHasBeenAnswered = true;

                if (MessageBox.Show(this, Messages.ERMSG_MOD_MANUAL_MAPPING, StringTbl.MSG_BOX_CAP_QUERY, 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    chkSortObjects.Checked = false;
                    return;
                }
            }

            if (chkSortObjects.Checked)
            {
                ModularDevice.ErrorInformation pErrorInfo = new ModularDevice.ErrorInformation();
                m_pModularDevice.MapAndRemove(pErrorInfo);
            }
        }

        /// <summary>
        /// The callback may return a different node. In that case the device, handler and wrapper
        /// are all replaced and the table bindings are pointed at the new PDO holders. If the same
        /// node comes back, only the sort check runs. Both paths then re-read the checkboxes and
        /// the PDO table.
        /// </summary>
        private void btnMore_Click(object sender, EventArgs e)
        {
            if (m_evtNonModularCallback != null)
            {
                NodeWrapper pWrapper = m_evtNonModularCallback(m_pCurrentWrapper, this);

                // When something has changed to the WrapperInformation
                if (pWrapper != m_pCurrentWrapper)
                {
                    m_pModularDevice = (ModularDevice)pWrapper._pNodeDevice;
                    m_pHandler = new ModuleStructureHandler(m_pModularDevice);
                    m_pCurrentWrapper = pWrapper;
                    
                    ctrlNodeInfoPanel.p_Node = m_pCurrentWrapper;

                    SetBinding();
                }
                else
                {
                    // when user has changed to the non manual mode, 
                    // we need to do object sorting

                    SortMappedObjects();
                }

                InitGlobalInterruptCheckBox();
                UpdatePDOInfo();
            }
        }

        private void btnAOUT_Click(object sender, EventArgs e)
        {
            // Output groups open the RPDO dialog, and input groups open the TPDO dialog.
            OpenPDOdialog(true, m_pAutoPDOHandler.AOUT_PDOs);
        }

        private void btnAIN_Click(object sender, EventArgs e)
        {
            OpenPDOdialog(false, m_pAutoPDOHandler.AIN_PDOs);
        }

        private void btnDOUT_Click(object sender, EventArgs e)
        {
            OpenPDOdialog(true, m_pAutoPDOHandler.DOUT_PDOs);
        }

        private void btnDIN_Click(object sender, EventArgs e)
        {
            OpenPDOdialog(false, m_pAutoPDOHandler.DIN_PDOs);
        }

        private void pnlModuleDoubleClick(object sender, ModuleView.ModuleConfigEventArgs e)
        {
            ConfigureModuleCode eResult;
            // Opens the configuration for the double-clicked slot, passing the view's bitmap and
            // whether custom images exist. Any result other than OK skips both refreshes.
            eResult = m_pHandler.OpenModuleConfig(e._usPosition, e._bmpBitmap, m_pImageProvider.HasCustomImage);

            if (eResult != ConfigureModuleCode.OK)
            {
                // something wrong!
                return;
            }

            InitGlobalInterruptCheckBox();
            UpdatePDOInfo();
        }

        /// <summary>
        /// The designer wires both interrupt checkboxes to this one handler, and it always writes
        /// both objects.
        /// </summary>
        private void chkDigitalGlobal_CheckedChanged(object sender, EventArgs e)
        {
            SetFromGlobalInterruptCheckBox();
        }

        #region NODE VIEW STRUCTURE

        private void lnkExpandAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            trModules.ExpandAll();
        }

        private void lnkCollapseAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            trModules.CollapseAll();
        }

        #endregion NODE VIEW STRUCTURE

        private void btnMoveForward_Click(object sender, EventArgs e)
        {
            // Target is two below the selected slot, because MoveModules adds one back for the
            // view. Example: selected 3 gives target 1, so usPos is 1 and the view moves the
            // module to 2. Slots 0 and 1 never move.
            int iPos = this.pnlModuleView._usSelectedPos - 2; 
            
            if (iPos < 0)
            {
                // if empty slot near by gate module
                // just ignore this
                return;
            }
            if (this.pnlModuleView._usSelectedPos == 0)
            {
                return;
            }

            MoveModules(this.pnlModuleView._usSelectedPos, (ushort)(iPos));
        }

        private void btnMoveBackward_Click(object sender, EventArgs e)
        {
            // Only a non-zero slot below the connected-module count moves. Example with 4 modules
            // and slot 2 selected: MoveModules(2, 3) gives usPos 2, and the view moves the module
            // to 3.
            if (pnlModuleView._usSelectedPos >= m_pHandler._lstConnectedModules.Count)
            {
                return;
            }

            if (this.pnlModuleView._usSelectedPos == 0)
            {
                return;
            }

            MoveModules(pnlModuleView._usSelectedPos, (ushort)(pnlModuleView._usSelectedPos + 1));
        }

        private void pnlModuleView__evtSelectionChanged(object sender, EventArgs e)
        {
            // These enable states use the same conditions the move buttons check, and slot 0 can
            // never be deleted or moved.
            btnMoveBackward.Enabled = (pnlModuleView._usSelectedPos < m_pHandler._lstConnectedModules.Count) && (pnlModuleView._usSelectedPos != 0);
            btnMoveForward.Enabled = ((pnlModuleView._usSelectedPos - 2) >= 0) && (pnlModuleView._usSelectedPos != 0);
            btnDeleteModule.Enabled = pnlModuleView._usSelectedPos != 0;
        }

        private void trModules_DoubleClick(object sender, EventArgs e)
        {
            btnAddModule_Click(sender, e);
        }
#endregion

        /// <summary>
        /// Ignored during programmatic updates. The error information passed to MapAndRemove is not
        /// read afterwards.
        /// </summary>
        private void chkSortObjects_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_bSkipEvents)
            {
                ModularDevice.ErrorInformation pErrorInfo = new ModularDevice.ErrorInformation();

                // Checked means InNode, and the objects are remapped immediately. Unchecked
                // only stores InPDO, with no remap.
                m_pModularDevice._eObjectSortMethod = chkSortObjects.Checked ?
                    ObjectSortMethod.InNode : ObjectSortMethod.InPDO;

                if (chkSortObjects.Checked)
                {
                  m_pModularDevice.MapAndRemove(pErrorInfo);
                }
            }
        }

        /// <summary>
        /// Left empty; the designer subscribes it to the view's Enter event.
        /// </summary>
        private void pnlModuleView_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Left empty; the designer subscribes it to the view's Leave event.
        /// </summary>
        private void pnlModuleView_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// KeyPreview sends keys here first, but nothing is handled, so keys reach the focused
        /// control unchanged.
        /// </summary>
        private void ModuleStructure_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
