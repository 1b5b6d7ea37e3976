/*
 * Shows and edits the digital input or output channel settings of one configuration as a Windows
 * Forms panel. LoadSettings builds a GenericDigital object from the configuration data. It shows
 * only the grid columns that match both the configurable items and the InOrOut direction, binds
 * the per-channel list to the grid, and copies the enabled state into a three-state checkbox.
 * ConfirmSettings maps the checkbox back and calls SaveValue. The m_Changing flag is shared by
 * LoadSettings and both checkbox handlers, so that changes made by the code skip the user prompts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using norlatia.LORMENEX_Configuration;
using norlatia.CatalogManager;
using norlatia.Misc;
using System.Text;

namespace norlatia.GenericIO
{
    internal class GenericDigitalGUI : UserControl, SettingPanel
    {
        /// <summary>
        /// Set to true while the code itself changes chkEnabled, so that both change handlers
        /// ignore those updates.
        /// </summary>
        private Boolean m_Changing = false;
        private GenericDigital m_pSettings;

        private IContainer components = null;
        private Label lblNoConfigure;
        public DataGridView grdInput;
        public SplitContainer splitContainer1;
        public CheckBox chkEnabled;
        public BindingSource inputSettingBindingSource;
        private DataGridViewTextBoxColumn Position;
        private DataGridViewCheckBoxColumn PolarityIn;
        private DataGridViewCheckBoxColumn filterConstantDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn intrAnyDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn intrLowHighDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn intrHighLowDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn PolarityOut;
        private DataGridViewCheckBoxColumn ErrorMode;
        private DataGridViewCheckBoxColumn ErrorValue;
        private DataGridViewCheckBoxColumn FilterMask;

        /// <summary>
        /// True selects the input columns and false selects the output columns. LoadSettings reads
        /// it both to build GenericDigital and to pick columns, so it must be set before
        /// LoadSettings is called.
        /// </summary>
        public bool InOrOut
        {
            get { return m_bInOrOut; }
            set { m_bInOrOut = value; }
        }
        private bool m_bInOrOut = true;

        public GenericDigitalGUI()
        {
            InitializeComponent();
            // Swaps the values of this column, so a checked cell stores false in the bound
            // FilterMask property and an unchecked cell stores true.
            FilterMask.TrueValue = false;
            FilterMask.FalseValue = true;
        }

        public void LoadSettings(ConfigurationData pConfData)
        {
            m_pSettings = new GenericDigital(pConfData, m_bInOrOut);
            m_pSettings.LoadValueToBitArray();
            // A static PDO mapping greys out the enable checkbox so the user cannot toggle it.
            if (m_pSettings._bMappedToStaticPDO)
            {
                chkEnabled.Enabled = false;
            }
            if (m_pSettings._dicItemAndSizeMode.Count == 0)
            {
                grdInput.Visible = false;
            }
            else
            {
                grdInput.Visible = true;
                // Column indexes follow the AddRange order in InitializeComponent: 0 is Position,
                // 1 to 5 are input items and 6 to 9 are output items. A listed item shows its
                // column only for the matching direction; for example, PolarityOut with InOrOut
                // true hides column 6. An item not handled here throws ArgumentException.
                foreach (KeyValuePair<DigitalConfItems, SizeModes> pair in m_pSettings._dicItemAndSizeMode)
                {
                    switch (pair.Key)
                    {
                        case DigitalConfItems.PolarityIn:
                            grdInput.Columns[1].Visible = m_bInOrOut;
                            break;
                        case DigitalConfItems.FilterConstant:
                            grdInput.Columns[2].Visible = m_bInOrOut;
                            break;
                        case DigitalConfItems.IntrAny:
                            grdInput.Columns[3].Visible = m_bInOrOut;
                            break;
                        case DigitalConfItems.IntrLowHigh:
                            grdInput.Columns[4].Visible = m_bInOrOut;
                            break;
                        case DigitalConfItems.IntrHighLow:
                            grdInput.Columns[5].Visible = m_bInOrOut;
                            break;
                        case DigitalConfItems.PolarityOut:
                            grdInput.Columns[6].Visible = !m_bInOrOut;
                            break;
                        case DigitalConfItems.ErrorMode:
                            grdInput.Columns[7].Visible = !m_bInOrOut;
                            break;
                        case DigitalConfItems.ErrorValue:
                            grdInput.Columns[8].Visible = !m_bInOrOut;
                            break;
                        case DigitalConfItems.FilterMask:
                            grdInput.Columns[9].Visible = !m_bInOrOut;
                            break;
                        default:
                            throw new ArgumentException();
                    }
                }
                // Binding happens only when items exist, so an empty dictionary leaves the grid
                // hidden and unbound.
                inputSettingBindingSource.DataSource = m_pSettings._lstInOutSettings;
            }
            // Without this flag, setting Indeterminate for Partly would be turned into Unchecked
            // by chkEnabled_CheckStateChanged.
            m_Changing = true;
            switch (m_pSettings._bEnabled)
            {
                case DigitalEnabled.Yes:
                    chkEnabled.CheckState = CheckState.Checked;
                    break;
                case DigitalEnabled.No:
                    chkEnabled.CheckState = CheckState.Unchecked;
                    break;
                case DigitalEnabled.Partly:
                    chkEnabled.CheckState = CheckState.Indeterminate;
                    break;
                default:
                    throw new ArgumentException();
            }
            m_Changing = false;
        }

        /// <summary>
        /// Needs LoadSettings to have run first, because m_pSettings is only assigned there.
        /// </summary>
        public void ConfirmSettings()
        {
            switch (chkEnabled.CheckState)
            {
                case CheckState.Checked:
                    m_pSettings._bEnabled = DigitalEnabled.Yes;
                    break;
                case CheckState.Indeterminate:
                    m_pSettings._bEnabled = DigitalEnabled.Partly;
                    break;
                case CheckState.Unchecked:
                    m_pSettings._bEnabled = DigitalEnabled.No;
                    break;
                default:
                    throw new ArgumentException();
            }
            m_pSettings.SaveValue();
        }

        /// <summary>
        /// Handles user toggles only. A warning lists the sharing module IDs; for example, IDs 3
        /// and 5 are joined as "3, 5". When the box is unchecked while a variable is assigned, a No
        /// answer re-checks the box under m_Changing.
        /// </summary>
        private void chkEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_Changing)
            {
                Boolean bVarAssigned = m_pSettings._bIsVarAssigned;
                List<int> lstSharingID = m_pSettings._lstSharingModules;
                // A count of 1 means no other module shares this one.
                Boolean bSharingModule = (lstSharingID.Count > 1);
                StringBuilder strbSharingModules = new StringBuilder();
                if (bSharingModule)
                {
                    StringBuilder strbRawStr = new StringBuilder();
                    foreach (int moduleID in lstSharingID)
                    {
                        if (strbRawStr.Length != 0)
                        {
                            strbRawStr.Append(", ");
                        }
                        strbRawStr.Append(moduleID);
                    }
                    strbSharingModules.AppendFormat(chkEnabled.Checked ?
                        Messages.PARTOF_MORE_MODULES_EN : Messages.PARTOF_MORE_MODULES_DIS,
                        strbRawStr.ToString());
                    Utility.ShowWarningMessage(this, strbSharingModules.ToString());
                }
                if (!chkEnabled.Checked)
                {
                    Boolean bCancel = false;
                    if (bVarAssigned)
                    {
                        if (DialogResult.No == Utility.ShowQueryContinueMessage(this, Messages.ERMSG_MSG_REMOVE_TERMINAL_WITH_VAR))
                        {
                            bCancel = true;
                        }
                    }
                    if (bCancel)
                    {
                        m_Changing = true;
                        chkEnabled.Checked = true;
                        m_Changing = false;
                    }
                }
            }
        }

        /// <summary>
        /// A ThreeState box cycles Unchecked, Checked, Indeterminate, so a user click from Checked
        /// lands on Indeterminate. This handler turns that into Unchecked, which clears Checked and
        /// so makes chkEnabled_CheckedChanged run its prompts. As a result, Partly can only come
        /// from loaded data.
        /// </summary>
        private void chkEnabled_CheckStateChanged(object sender, EventArgs e)
        {
            if (!m_Changing && chkEnabled.CheckState == CheckState.Indeterminate)
            {
                m_Changing = false;
                chkEnabled.CheckState = CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns inputSettingBindingSource.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoGenerateColumns is false, so the grid has exactly these ten columns in the order the
        /// indexes in LoadSettings rely on. The binding source starts typed to InOutSetting until
        /// LoadSettings assigns the real list.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle positionCellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GenericDigitalGUI));
            this.grdInput = new DataGridView();
            this.Position = new DataGridViewTextBoxColumn();
            this.PolarityIn = new DataGridViewCheckBoxColumn();
            this.filterConstantDataGridViewTextBoxColumn = new DataGridViewCheckBoxColumn();
            this.intrAnyDataGridViewTextBoxColumn = new DataGridViewCheckBoxColumn();
            this.intrLowHighDataGridViewTextBoxColumn = new DataGridViewCheckBoxColumn();
            this.intrHighLowDataGridViewTextBoxColumn = new DataGridViewCheckBoxColumn();
            this.PolarityOut = new DataGridViewCheckBoxColumn();
            this.ErrorMode = new DataGridViewCheckBoxColumn();
            this.ErrorValue = new DataGridViewCheckBoxColumn();
            this.FilterMask = new DataGridViewCheckBoxColumn();
            this.inputSettingBindingSource = new BindingSource(this.components);
            this.splitContainer1 = new SplitContainer();
            this.chkEnabled = new CheckBox();
            this.lblNoConfigure = new Label();
            ((ISupportInitialize)(this.grdInput)).BeginInit();
            ((ISupportInitialize)(this.inputSettingBindingSource)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdInput
            // 
            this.grdInput.AllowUserToAddRows = false;
            this.grdInput.AllowUserToDeleteRows = false;
            this.grdInput.AllowUserToResizeColumns = false;
            this.grdInput.AllowUserToResizeRows = false;
            this.grdInput.AutoGenerateColumns = false;
            this.grdInput.BorderStyle = BorderStyle.None;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = SystemColors.Control;
            columnHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.grdInput.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.grdInput.Columns.AddRange(new DataGridViewColumn[] {
                this.Position,
                this.PolarityIn,
                this.filterConstantDataGridViewTextBoxColumn,
                this.intrAnyDataGridViewTextBoxColumn,
                this.intrLowHighDataGridViewTextBoxColumn,
                this.intrHighLowDataGridViewTextBoxColumn,
                this.PolarityOut,
                this.ErrorMode,
                this.ErrorValue,
                this.FilterMask});
            this.grdInput.DataSource = this.inputSettingBindingSource;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Window;
            defaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.grdInput.DefaultCellStyle = defaultCellStyle;
            resources.ApplyResources(this.grdInput, "grdInput");
            this.grdInput.Name = "grdInput";
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = SystemColors.Control;
            rowHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            rowHeadersStyle.ForeColor = SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.grdInput.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.grdInput.RowHeadersVisible = false;
            // 
            // Position
            // 
            this.Position.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.Position.DataPropertyName = "Position";
            positionCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.Position.DefaultCellStyle = positionCellStyle;
            resources.ApplyResources(this.Position, "Position");
            this.Position.Name = "Position";
            this.Position.ReadOnly = true;
            // 
            // PolarityIn
            // 
            this.PolarityIn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.PolarityIn.DataPropertyName = "PolarityIn";
            resources.ApplyResources(this.PolarityIn, "PolarityIn");
            this.PolarityIn.Name = "PolarityIn";
            // 
            // filterConstantDataGridViewTextBoxColumn
            // 
            this.filterConstantDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.filterConstantDataGridViewTextBoxColumn.DataPropertyName = "FilterConstant";
            resources.ApplyResources(this.filterConstantDataGridViewTextBoxColumn, "filterConstantDataGridViewTextBoxColumn");
            this.filterConstantDataGridViewTextBoxColumn.Name = "filterConstantDataGridViewTextBoxColumn";
            this.filterConstantDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.True;
            this.filterConstantDataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // intrAnyDataGridViewTextBoxColumn
            // 
            this.intrAnyDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.intrAnyDataGridViewTextBoxColumn.DataPropertyName = "IntrAny";
            resources.ApplyResources(this.intrAnyDataGridViewTextBoxColumn, "intrAnyDataGridViewTextBoxColumn");
            this.intrAnyDataGridViewTextBoxColumn.Name = "intrAnyDataGridViewTextBoxColumn";
            this.intrAnyDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.True;
            this.intrAnyDataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // intrLowHighDataGridViewTextBoxColumn
            // 
            this.intrLowHighDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.intrLowHighDataGridViewTextBoxColumn.DataPropertyName = "IntrLowHigh";
            resources.ApplyResources(this.intrLowHighDataGridViewTextBoxColumn, "intrLowHighDataGridViewTextBoxColumn");
            this.intrLowHighDataGridViewTextBoxColumn.Name = "intrLowHighDataGridViewTextBoxColumn";
            this.intrLowHighDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.True;
            this.intrLowHighDataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // intrHighLowDataGridViewTextBoxColumn
            // 
            this.intrHighLowDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.intrHighLowDataGridViewTextBoxColumn.DataPropertyName = "IntrHighLow";
            resources.ApplyResources(this.intrHighLowDataGridViewTextBoxColumn, "intrHighLowDataGridViewTextBoxColumn");
            this.intrHighLowDataGridViewTextBoxColumn.Name = "intrHighLowDataGridViewTextBoxColumn";
            this.intrHighLowDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.True;
            this.intrHighLowDataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // PolarityOut
            // 
            this.PolarityOut.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.PolarityOut.DataPropertyName = "PolarityOut";
            resources.ApplyResources(this.PolarityOut, "PolarityOut");
            this.PolarityOut.Name = "PolarityOut";
            // 
            // ErrorMode
            // 
            this.ErrorMode.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ErrorMode.DataPropertyName = "ErrorMode";
            resources.ApplyResources(this.ErrorMode, "ErrorMode");
            this.ErrorMode.Name = "ErrorMode";
            // 
            // ErrorValue
            // 
            this.ErrorValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ErrorValue.DataPropertyName = "ErrorValue";
            resources.ApplyResources(this.ErrorValue, "ErrorValue");
            this.ErrorValue.Name = "ErrorValue";
            // 
            // FilterMask
            // 
            this.FilterMask.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.FilterMask.DataPropertyName = "FilterMask";
            resources.ApplyResources(this.FilterMask, "FilterMask");
            this.FilterMask.Name = "FilterMask";
            // 
            // inputSettingBindingSource
            // 
            this.inputSettingBindingSource.DataSource = typeof(GenericDigital.InOutSetting);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.chkEnabled);
            this.splitContainer1.Panel2.Controls.Add(this.grdInput);
            this.splitContainer1.Panel2.Controls.Add(this.lblNoConfigure);
            // 
            // chkEnabled
            // 
            resources.ApplyResources(this.chkEnabled, "chkEnabled");
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.ThreeState = true;
            this.chkEnabled.UseVisualStyleBackColor = true;
            this.chkEnabled.CheckStateChanged += new EventHandler(this.chkEnabled_CheckStateChanged);
            this.chkEnabled.CheckedChanged += new EventHandler(this.chkEnabled_CheckedChanged);
            // 
            // lblNoConfigure
            // 
            resources.ApplyResources(this.lblNoConfigure, "lblNoConfigure");
            this.lblNoConfigure.Name = "lblNoConfigure";
            // 
            // GenericDigitalGUI
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.splitContainer1);
            this.Name = "GenericDigitalGUI";
            resources.ApplyResources(this, "$this");
            ((ISupportInitialize)(this.grdInput)).EndInit();
            ((ISupportInitialize)(this.inputSettingBindingSource)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
