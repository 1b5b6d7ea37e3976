/*
 * Shows a dialog that edits one module's configuration through four handler objects: I/O settings,
 * a fast counter, a very fast counter and a pulse output. The constructor builds the controls,
 * hands groups of them to each handler and fixes the handler order in m_aryHandlers. On load, each
 * handler reads its values, and the two I/O grids are bound to the I/O handler's setting arrays.
 * Closing with OK saves each handler in the same order, then checks the configuration data and
 * keeps the dialog open if any errors are shown. The grid event handlers treat each enum value in
 * the fallback and filtering columns as an index into that column's option list.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using norlatia.ModularConfigHandler;
using norlatia.CatalogManager;

namespace norlatia.LORMENEX_Configuration
{
    /// <summary>
    /// Base class for the LORMENEX dialog.
    /// LORMENEX modules share the same UI so the main differences are encapsulated in the
    /// connected modules.
    /// </summary>
    public class LORMENEX_Base : Form
    {
        //Connected modules
        VeryFastCounter m_VeryFastCounters;
        FastCounter m_FastCounters;
        Pulse m_Pulse;
        /// <summary>
        /// Besides being loaded and saved, this handler supplies the arrays that Load binds to the
        /// input and output grids.
        /// </summary>
        IOSetting m_IOSetting;

        //The datamodel then the modules are working with
        private ConfigurationData m_pConfigurationData;

        //Array of connected modules
        private ILoadAndSave[] m_aryHandlers;

        /// <summary>
        /// Owns the binding sources and the image list, which are created with this container, so
        /// Dispose releases them with it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the form release
        /// its own controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds every control, reads text and layout from the form's resources, and wires the
        /// events. Both grids share one CellFormatting, one EditingControlShowing and one
        /// CommitEdit handler. The CommitEdit handler is attached to both CellValidating and
        /// DataError, because both event argument types derive from CancelEventArgs. The time base
        /// radio buttons carry the Tag strings "0" to "3" in order from chkTimeBase1 to
        /// chkTimeBase4.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LORMENEX_Base));
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label8;
            System.Windows.Forms.Label label9;
            System.Windows.Forms.GroupBox groupBox1;
            System.Windows.Forms.Label label11;
            System.Windows.Forms.Label label12;
            System.Windows.Forms.GroupBox groupBox3;
            System.Windows.Forms.Label label14;
            System.Windows.Forms.Label label15;
            System.Windows.Forms.GroupBox groupBox2;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.GroupBox groupBox7;
            System.Windows.Forms.GroupBox groupBox5;
            System.Windows.Forms.GroupBox groupBox8;
            System.Windows.Forms.GroupBox groupBox9;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.RichTextBox richTextBox1;
            System.Windows.Forms.Panel panel3;
            System.Windows.Forms.GroupBox groupBox10;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.GroupBox groupBox4;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.Label label21;
            System.Windows.Forms.Label label18;
            System.Windows.Forms.Label label17;
            System.Windows.Forms.Label label7;
            System.Windows.Forms.Label label16;
            System.Windows.Forms.Panel panel5;
            System.Windows.Forms.Panel panel4;
            System.Windows.Forms.Label label19;
            checkBox1 = new System.Windows.Forms.CheckBox();
            label10 = new System.Windows.Forms.Label();
            checkBox2 = new System.Windows.Forms.CheckBox();
            checkBox3 = new System.Windows.Forms.CheckBox();
            checkBox4 = new System.Windows.Forms.CheckBox();
            label13 = new System.Windows.Forms.Label();
            checkBox5 = new System.Windows.Forms.CheckBox();
            checkBox6 = new System.Windows.Forms.CheckBox();
            nmDeltaRFC = new System.Windows.Forms.NumericUpDown();
            chkOverflow = new System.Windows.Forms.CheckBox();
            chkDelta = new System.Windows.Forms.CheckBox();
            chkValueChange = new System.Windows.Forms.CheckBox();
            lblCoefficient = new System.Windows.Forms.Label();
            panel6 = new System.Windows.Forms.Panel();
            lblFrepUnit = new System.Windows.Forms.Label();
            numCoefficient = new System.Windows.Forms.NumericUpDown();
            lblCycleUnit = new System.Windows.Forms.Label();
            txtCycle = new System.Windows.Forms.TextBox();
            lblFrequecy = new System.Windows.Forms.Label();
            txtFreq = new System.Windows.Forms.TextBox();
            lblCycleLabel = new System.Windows.Forms.Label();
            chkChannelRVFC = new System.Windows.Forms.CheckBox();
            cmbChannelRVFC = new System.Windows.Forms.ComboBox();
            chkChannelRFC = new System.Windows.Forms.CheckBox();
            cmbChannelRFC = new System.Windows.Forms.ComboBox();
            chkEnabledPulse = new System.Windows.Forms.CheckBox();
            cmbChannelPulse = new System.Windows.Forms.ComboBox();
            tabLORMENEXControl = new System.Windows.Forms.TabControl();
            tabInfo = new System.Windows.Forms.TabPage();
            pnlInformation = new System.Windows.Forms.SplitContainer();
            picBigModuleImg = new System.Windows.Forms.PictureBox();
            tabIO = new System.Windows.Forms.TabPage();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            splitContainer2 = new System.Windows.Forms.SplitContainer();
            groupBox6 = new System.Windows.Forms.GroupBox();
            chkInEnable = new System.Windows.Forms.CheckBox();
            chkOutEnable = new System.Windows.Forms.CheckBox();
            grdOutputSetting = new System.Windows.Forms.DataGridView();
            dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmbMaskedOut = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            dataGridViewCheckBoxColumn2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            fallBackOptionNamesBindingSource = new System.Windows.Forms.BindingSource(components);
            bindOutputSetting = new System.Windows.Forms.BindingSource(components);
            grdInputSetting = new System.Windows.Forms.DataGridView();
            dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmbMasked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            dataGridViewCheckBoxColumn4 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            filteringOptionNamesBindingSource = new System.Windows.Forms.BindingSource(components);
            bindInputSetting = new System.Windows.Forms.BindingSource(components);
            chkOutput = new System.Windows.Forms.CheckBox();
            chkInput = new System.Windows.Forms.CheckBox();
            tabRFC = new System.Windows.Forms.TabPage();
            cmbFunctionMode = new System.Windows.Forms.ComboBox();
            numPresetValue = new System.Windows.Forms.NumericUpDown();
            cmbFallbackMode = new System.Windows.Forms.ComboBox();
            cmbCounterSize = new System.Windows.Forms.ComboBox();
            tabRVFC = new System.Windows.Forms.TabPage();
            grpCounter = new System.Windows.Forms.GroupBox();
            tblReflexOutput = new System.Windows.Forms.TableLayoutPanel();
            chkThresLOn1 = new System.Windows.Forms.CheckBox();
            chkThresLOn0 = new System.Windows.Forms.CheckBox();
            chkThresHOn1 = new System.Windows.Forms.CheckBox();
            chkReflexOut0 = new System.Windows.Forms.CheckBox();
            label21 = new System.Windows.Forms.Label();
            chkThresMOn1 = new System.Windows.Forms.CheckBox();
            panel2 = new System.Windows.Forms.Panel();
            lblLessThanValue = new System.Windows.Forms.Label();
            lblLessThan = new System.Windows.Forms.Label();
            chkThresMOn0 = new System.Windows.Forms.CheckBox();
            panel1 = new System.Windows.Forms.Panel();
            lblMoreThanValue = new System.Windows.Forms.Label();
            lblMoreThan = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            chkReflexOut1 = new System.Windows.Forms.CheckBox();
            chkThresHOn0 = new System.Windows.Forms.CheckBox();
            label18 = new System.Windows.Forms.Label();
            nmThreshH = new System.Windows.Forms.NumericUpDown();
            cmbRVFCsize = new System.Windows.Forms.ComboBox();
            nmThreshL = new System.Windows.Forms.NumericUpDown();
            label17 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            nmPreset = new System.Windows.Forms.NumericUpDown();
            label16 = new System.Windows.Forms.Label();
            cmbRVFCmode = new System.Windows.Forms.ComboBox();
            grpRVFCTrigger = new System.Windows.Forms.GroupBox();
            nmDeltaRVFC = new System.Windows.Forms.NumericUpDown();
            chkCapture = new System.Windows.Forms.CheckBox();
            lblThresholdL = new System.Windows.Forms.Label();
            lblThresholdH = new System.Windows.Forms.Label();
            chkThresholdL = new System.Windows.Forms.CheckBox();
            chkThresholdH = new System.Windows.Forms.CheckBox();
            chkOverflowRVFC = new System.Windows.Forms.CheckBox();
            chkDeltaRVFC = new System.Windows.Forms.CheckBox();
            chkValueChangeRVFC = new System.Windows.Forms.CheckBox();
            grpAux = new System.Windows.Forms.GroupBox();
            lblCaptureSuf = new System.Windows.Forms.Label();
            lblPreselectionSuf = new System.Windows.Forms.Label();
            chkCaptureOut = new System.Windows.Forms.CheckBox();
            chkPreselection = new System.Windows.Forms.CheckBox();
            cmbRVFCfallback = new System.Windows.Forms.ComboBox();
            grpFreqMode = new System.Windows.Forms.GroupBox();
            chk1sec = new System.Windows.Forms.RadioButton();
            chk100ms = new System.Windows.Forms.RadioButton();
            tabPWM = new System.Windows.Forms.TabPage();
            nmNumPulse = new System.Windows.Forms.NumericUpDown();
            lblNumPulse = new System.Windows.Forms.Label();
            numDuty = new System.Windows.Forms.NumericUpDown();
            lblDutyCycle = new System.Windows.Forms.Label();
            lblPercent = new System.Windows.Forms.Label();
            cmbPWMmode = new System.Windows.Forms.ComboBox();
            pulseModeBindingSource = new System.Windows.Forms.BindingSource(components);
            label19 = new System.Windows.Forms.Label();
            cmbPulseFallback = new System.Windows.Forms.ComboBox();
            grpTimeBase = new System.Windows.Forms.GroupBox();
            chkTimeBase4 = new System.Windows.Forms.RadioButton();
            chkTimeBase3 = new System.Windows.Forms.RadioButton();
            chkTimeBase2 = new System.Windows.Forms.RadioButton();
            chkTimeBase1 = new System.Windows.Forms.RadioButton();
            numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            comboBox8 = new System.Windows.Forms.ComboBox();
            numericUpDown2 = new System.Windows.Forms.NumericUpDown();
            comboBox9 = new System.Windows.Forms.ComboBox();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            radioButton3 = new System.Windows.Forms.RadioButton();
            label28 = new System.Windows.Forms.Label();
            radioButton4 = new System.Windows.Forms.RadioButton();
            ProfileImageList = new System.Windows.Forms.ImageList(components);
            ctrlModuleInfo = new DialogHeader();
            btnHelp = new norlatia.Misc.HelpButton();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            label11 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            groupBox3 = new System.Windows.Forms.GroupBox();
            label14 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            groupBox2 = new System.Windows.Forms.GroupBox();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            groupBox7 = new System.Windows.Forms.GroupBox();
            groupBox5 = new System.Windows.Forms.GroupBox();
            groupBox8 = new System.Windows.Forms.GroupBox();
            groupBox9 = new System.Windows.Forms.GroupBox();
            label6 = new System.Windows.Forms.Label();
            richTextBox1 = new System.Windows.Forms.RichTextBox();
            panel3 = new System.Windows.Forms.Panel();
            groupBox10 = new System.Windows.Forms.GroupBox();
            groupBox4 = new System.Windows.Forms.GroupBox();
            panel5 = new System.Windows.Forms.Panel();
            panel4 = new System.Windows.Forms.Panel();
            groupBox1.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(nmDeltaRFC)).BeginInit();
            groupBox7.SuspendLayout();
            panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(numCoefficient)).BeginInit();
            groupBox5.SuspendLayout();
            groupBox8.SuspendLayout();
            groupBox9.SuspendLayout();
            panel3.SuspendLayout();
            tabLORMENEXControl.SuspendLayout();
            tabInfo.SuspendLayout();
            pnlInformation.Panel1.SuspendLayout();
            pnlInformation.Panel2.SuspendLayout();
            pnlInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(picBigModuleImg)).BeginInit();
            tabIO.SuspendLayout();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            groupBox6.SuspendLayout();
            groupBox10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(grdOutputSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(fallBackOptionNamesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(bindOutputSetting)).BeginInit();
            groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(grdInputSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(filteringOptionNamesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(bindInputSetting)).BeginInit();
            tabRFC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(numPresetValue)).BeginInit();
            tabRVFC.SuspendLayout();
            grpCounter.SuspendLayout();
            tblReflexOutput.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(nmThreshH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(nmThreshL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(nmPreset)).BeginInit();
            grpRVFCTrigger.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(nmDeltaRVFC)).BeginInit();
            grpAux.SuspendLayout();
            grpFreqMode.SuspendLayout();
            tabPWM.SuspendLayout();
            panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(nmNumPulse)).BeginInit();
            panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(numDuty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pulseModeBindingSource)).BeginInit();
            grpTimeBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numericUpDown2)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(checkBox1);
            groupBox1.Controls.Add(label10);
            groupBox1.Controls.Add(checkBox2);
            groupBox1.Controls.Add(checkBox3);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // checkBox1
            // 
            resources.ApplyResources(checkBox1, "checkBox1");
            checkBox1.Name = "checkBox1";
            checkBox1.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            label10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // checkBox2
            // 
            resources.ApplyResources(checkBox2, "checkBox2");
            checkBox2.Name = "checkBox2";
            checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox3
            // 
            resources.ApplyResources(checkBox3, "checkBox3");
            checkBox3.Name = "checkBox3";
            checkBox3.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(checkBox4);
            groupBox3.Controls.Add(label13);
            groupBox3.Controls.Add(checkBox5);
            groupBox3.Controls.Add(checkBox6);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // checkBox4
            // 
            resources.ApplyResources(checkBox4, "checkBox4");
            checkBox4.Name = "checkBox4";
            checkBox4.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            label13.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // checkBox5
            // 
            resources.ApplyResources(checkBox5, "checkBox5");
            checkBox5.Name = "checkBox5";
            checkBox5.UseVisualStyleBackColor = true;
            // 
            // checkBox6
            // 
            resources.ApplyResources(checkBox6, "checkBox6");
            checkBox6.Name = "checkBox6";
            checkBox6.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(nmDeltaRFC);
            groupBox2.Controls.Add(chkOverflow);
            groupBox2.Controls.Add(chkDelta);
            groupBox2.Controls.Add(chkValueChange);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // nmDeltaRFC
            // 
            resources.ApplyResources(nmDeltaRFC, "nmDeltaRFC");
            nmDeltaRFC.Name = "nmDeltaRFC";
            // 
            // chkOverflow
            // 
            resources.ApplyResources(chkOverflow, "chkOverflow");
            chkOverflow.Name = "chkOverflow";
            chkOverflow.UseVisualStyleBackColor = true;
            // 
            // chkDelta
            // 
            resources.ApplyResources(chkDelta, "chkDelta");
            chkDelta.Name = "chkDelta";
            chkDelta.UseVisualStyleBackColor = true;
            // 
            // chkValueChange
            // 
            resources.ApplyResources(chkValueChange, "chkValueChange");
            chkValueChange.Name = "chkValueChange";
            chkValueChange.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // groupBox7
            // 
            groupBox7.Controls.Add(panel6);
            resources.ApplyResources(groupBox7, "groupBox7");
            groupBox7.Name = "groupBox7";
            groupBox7.TabStop = false;
            // 
            // panel6
            // 
            panel6.Controls.Add(lblCoefficient);
            panel6.Controls.Add(lblFrepUnit);
            panel6.Controls.Add(numCoefficient);
            panel6.Controls.Add(lblCycleUnit);
            panel6.Controls.Add(txtCycle);
            panel6.Controls.Add(lblFrequecy);
            panel6.Controls.Add(txtFreq);
            panel6.Controls.Add(lblCycleLabel);
            resources.ApplyResources(panel6, "panel6");
            panel6.Name = "panel6";
            // 
            // lblCoefficient
            // 
            resources.ApplyResources(lblCoefficient, "lblCoefficient");
            lblCoefficient.Name = "lblCoefficient";
            // 
            // lblFrepUnit
            // 
            resources.ApplyResources(lblFrepUnit, "lblFrepUnit");
            lblFrepUnit.Name = "lblFrepUnit";
            // 
            // numCoefficient
            // 
            resources.ApplyResources(numCoefficient, "numCoefficient");
            numCoefficient.Name = "numCoefficient";
            // 
            // lblCycleUnit
            // 
            resources.ApplyResources(lblCycleUnit, "lblCycleUnit");
            lblCycleUnit.Name = "lblCycleUnit";
            // 
            // txtCycle
            // 
            resources.ApplyResources(txtCycle, "txtCycle");
            txtCycle.Name = "txtCycle";
            txtCycle.ReadOnly = true;
            // 
            // lblFrequecy
            // 
            resources.ApplyResources(lblFrequecy, "lblFrequecy");
            lblFrequecy.Name = "lblFrequecy";
            // 
            // txtFreq
            // 
            resources.ApplyResources(txtFreq, "txtFreq");
            txtFreq.Name = "txtFreq";
            txtFreq.ReadOnly = true;
            // 
            // lblCycleLabel
            // 
            resources.ApplyResources(lblCycleLabel, "lblCycleLabel");
            lblCycleLabel.Name = "lblCycleLabel";
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(chkChannelRVFC);
            groupBox5.Controls.Add(cmbChannelRVFC);
            resources.ApplyResources(groupBox5, "groupBox5");
            groupBox5.Name = "groupBox5";
            groupBox5.TabStop = false;
            // 
            // chkChannelRVFC
            // 
            resources.ApplyResources(chkChannelRVFC, "chkChannelRVFC");
            chkChannelRVFC.Name = "chkChannelRVFC";
            chkChannelRVFC.UseVisualStyleBackColor = true;
            // 
            // cmbChannelRVFC
            // 
            cmbChannelRVFC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbChannelRVFC.FormattingEnabled = true;
            resources.ApplyResources(cmbChannelRVFC, "cmbChannelRVFC");
            cmbChannelRVFC.Name = "cmbChannelRVFC";
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(chkChannelRFC);
            groupBox8.Controls.Add(cmbChannelRFC);
            resources.ApplyResources(groupBox8, "groupBox8");
            groupBox8.Name = "groupBox8";
            groupBox8.TabStop = false;
            // 
            // chkChannelRFC
            // 
            resources.ApplyResources(chkChannelRFC, "chkChannelRFC");
            chkChannelRFC.Name = "chkChannelRFC";
            chkChannelRFC.UseVisualStyleBackColor = true;
            // 
            // cmbChannelRFC
            // 
            cmbChannelRFC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbChannelRFC.FormattingEnabled = true;
            resources.ApplyResources(cmbChannelRFC, "cmbChannelRFC");
            cmbChannelRFC.Name = "cmbChannelRFC";
            // 
            // groupBox9
            // 
            groupBox9.Controls.Add(chkEnabledPulse);
            groupBox9.Controls.Add(cmbChannelPulse);
            resources.ApplyResources(groupBox9, "groupBox9");
            groupBox9.Name = "groupBox9";
            groupBox9.TabStop = false;
            // 
            // chkEnabledPulse
            // 
            resources.ApplyResources(chkEnabledPulse, "chkEnabledPulse");
            chkEnabledPulse.Name = "chkEnabledPulse";
            chkEnabledPulse.UseVisualStyleBackColor = true;
            // 
            // cmbChannelPulse
            // 
            cmbChannelPulse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbChannelPulse.FormattingEnabled = true;
            resources.ApplyResources(cmbChannelPulse, "cmbChannelPulse");
            cmbChannelPulse.Name = "cmbChannelPulse";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // richTextBox1
            // 
            resources.ApplyResources(richTextBox1, "richTextBox1");
            richTextBox1.Name = "richTextBox1";
            richTextBox1.ReadOnly = true;
            // 
            // panel3
            // 
            resources.ApplyResources(panel3, "panel3");
            panel3.Controls.Add(tabLORMENEXControl);
            panel3.Name = "panel3";
            // 
            // tabLORMENEXControl
            // 
            tabLORMENEXControl.Controls.Add(tabInfo);
            tabLORMENEXControl.Controls.Add(tabIO);
            tabLORMENEXControl.Controls.Add(tabRFC);
            tabLORMENEXControl.Controls.Add(tabRVFC);
            tabLORMENEXControl.Controls.Add(tabPWM);
            resources.ApplyResources(tabLORMENEXControl, "tabLORMENEXControl");
            tabLORMENEXControl.MinimumSize = new System.Drawing.Size(700, 320);
            tabLORMENEXControl.Name = "tabLORMENEXControl";
            tabLORMENEXControl.SelectedIndex = 0;
            // 
            // tabInfo
            // 
            tabInfo.Controls.Add(pnlInformation);
            resources.ApplyResources(tabInfo, "tabInfo");
            tabInfo.Name = "tabInfo";
            tabInfo.UseVisualStyleBackColor = true;
            // 
            // pnlInformation
            // 
            resources.ApplyResources(pnlInformation, "pnlInformation");
            pnlInformation.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            pnlInformation.Name = "pnlInformation";
            // 
            // pnlInformation.Panel1
            // 
            pnlInformation.Panel1.Controls.Add(picBigModuleImg);
            // 
            // pnlInformation.Panel2
            // 
            pnlInformation.Panel2.Controls.Add(richTextBox1);
            pnlInformation.TabStop = false;
            // 
            // picBigModuleImg
            // 
            resources.ApplyResources(picBigModuleImg, "picBigModuleImg");
            picBigModuleImg.Name = "picBigModuleImg";
            picBigModuleImg.TabStop = false;
            // 
            // tabIO
            // 
            resources.ApplyResources(tabIO, "tabIO");
            tabIO.Controls.Add(splitContainer1);
            tabIO.Controls.Add(chkOutput);
            tabIO.Controls.Add(chkInput);
            tabIO.Name = "tabIO";
            tabIO.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(splitContainer1, "splitContainer1");
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(groupBox4);
            splitContainer1.TabStop = false;
            // 
            // splitContainer2
            // 
            resources.ApplyResources(splitContainer2, "splitContainer2");
            splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            splitContainer2.Panel1.Controls.Add(groupBox6);
            // 
            // splitContainer2.Panel2
            // 
            splitContainer2.Panel2.Controls.Add(groupBox10);
            splitContainer2.TabStop = false;
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(chkInEnable);
            groupBox6.Controls.Add(chkOutEnable);
            resources.ApplyResources(groupBox6, "groupBox6");
            groupBox6.Name = "groupBox6";
            groupBox6.TabStop = false;
            // 
            // chkInEnable
            // 
            resources.ApplyResources(chkInEnable, "chkInEnable");
            chkInEnable.Name = "chkInEnable";
            chkInEnable.UseVisualStyleBackColor = true;
            // 
            // chkOutEnable
            // 
            resources.ApplyResources(chkOutEnable, "chkOutEnable");
            chkOutEnable.Name = "chkOutEnable";
            chkOutEnable.UseVisualStyleBackColor = true;
            // 
            // groupBox10
            // 
            groupBox10.Controls.Add(grdOutputSetting);
            resources.ApplyResources(groupBox10, "groupBox10");
            groupBox10.Name = "groupBox10";
            groupBox10.TabStop = false;
            // 
            // grdOutputSetting
            // 
            grdOutputSetting.AllowUserToAddRows = false;
            grdOutputSetting.AllowUserToDeleteRows = false;
            grdOutputSetting.AllowUserToResizeColumns = false;
            grdOutputSetting.AllowUserToResizeRows = false;
            grdOutputSetting.AutoGenerateColumns = false;
            grdOutputSetting.BackgroundColor = System.Drawing.SystemColors.Control;
            grdOutputSetting.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            grdOutputSetting.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            grdOutputSetting.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            dataGridViewTextBoxColumn1,
            clmbMaskedOut,
            dataGridViewCheckBoxColumn2,
            dataGridViewTextBoxColumn2});
            grdOutputSetting.DataSource = bindOutputSetting;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            grdOutputSetting.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(grdOutputSetting, "grdOutputSetting");
            grdOutputSetting.Name = "grdOutputSetting";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            grdOutputSetting.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            grdOutputSetting.RowHeadersVisible = false;
            grdOutputSetting.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.grdSetting_CellFormatting);
            grdOutputSetting.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.grdSetting_EditingControlShowing);
            grdOutputSetting.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.grdSetting_CommitEdit);
            grdOutputSetting.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.grdSetting_CommitEdit);
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewTextBoxColumn1.DataPropertyName = "_ucNo";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmbMaskedOut
            // 
            clmbMaskedOut.DataPropertyName = "_bMasked";
            resources.ApplyResources(clmbMaskedOut, "clmbMaskedOut");
            clmbMaskedOut.Name = "clmbMaskedOut";
            // 
            // dataGridViewCheckBoxColumn2
            // 
            dataGridViewCheckBoxColumn2.DataPropertyName = "_bInvert";
            resources.ApplyResources(dataGridViewCheckBoxColumn2, "dataGridViewCheckBoxColumn2");
            dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewTextBoxColumn2.DataPropertyName = "_eFallBack";
            dataGridViewTextBoxColumn2.DataSource = fallBackOptionNamesBindingSource;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle5;
            dataGridViewTextBoxColumn2.DisplayMember = "_strName";
            resources.ApplyResources(dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            dataGridViewTextBoxColumn2.ValueMember = "_eValue";
            // 
            // fallBackOptionNamesBindingSource
            // 
            fallBackOptionNamesBindingSource.DataSource = typeof(norlatia.LORMENEX_Configuration.FallBackOptionNames);
            // 
            // bindOutputSetting
            // 
            bindOutputSetting.AllowNew = false;
            bindOutputSetting.DataSource = typeof(norlatia.LORMENEX_Configuration.OutputSetting);
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(grdInputSetting);
            resources.ApplyResources(groupBox4, "groupBox4");
            groupBox4.Name = "groupBox4";
            groupBox4.TabStop = false;
            // 
            // grdInputSetting
            // 
            grdInputSetting.AllowUserToAddRows = false;
            grdInputSetting.AllowUserToDeleteRows = false;
            grdInputSetting.AllowUserToResizeColumns = false;
            grdInputSetting.AllowUserToResizeRows = false;
            grdInputSetting.AutoGenerateColumns = false;
            grdInputSetting.BackgroundColor = System.Drawing.SystemColors.Control;
            grdInputSetting.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            grdInputSetting.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            grdInputSetting.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            dataGridViewTextBoxColumn3,
            clmbMasked,
            dataGridViewCheckBoxColumn4,
            dataGridViewTextBoxColumn4});
            grdInputSetting.DataSource = bindInputSetting;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            grdInputSetting.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(grdInputSetting, "grdInputSetting");
            grdInputSetting.MultiSelect = false;
            grdInputSetting.Name = "grdInputSetting";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            grdInputSetting.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
            grdInputSetting.RowHeadersVisible = false;
            grdInputSetting.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.grdSetting_CellFormatting);
            grdInputSetting.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.grdSetting_EditingControlShowing);
            grdInputSetting.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.grdSetting_CommitEdit);
            grdInputSetting.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.grdSetting_CommitEdit);
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewTextBoxColumn3.DataPropertyName = "_ucNo";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle9;
            resources.ApplyResources(dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmbMasked
            // 
            clmbMasked.DataPropertyName = "_bMasked";
            resources.ApplyResources(clmbMasked, "clmbMasked");
            clmbMasked.Name = "clmbMasked";
            // 
            // dataGridViewCheckBoxColumn4
            // 
            dataGridViewCheckBoxColumn4.DataPropertyName = "_bInvert";
            resources.ApplyResources(dataGridViewCheckBoxColumn4, "dataGridViewCheckBoxColumn4");
            dataGridViewCheckBoxColumn4.Name = "dataGridViewCheckBoxColumn4";
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewTextBoxColumn4.DataPropertyName = "_eFiltering";
            dataGridViewTextBoxColumn4.DataSource = filteringOptionNamesBindingSource;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle10;
            dataGridViewTextBoxColumn4.DisplayMember = "_strName";
            resources.ApplyResources(dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            dataGridViewTextBoxColumn4.ValueMember = "_eValue";
            // 
            // filteringOptionNamesBindingSource
            // 
            filteringOptionNamesBindingSource.DataSource = typeof(norlatia.LORMENEX_Configuration.FilteringOptionNames);
            // 
            // bindInputSetting
            // 
            bindInputSetting.AllowNew = false;
            bindInputSetting.DataSource = typeof(norlatia.LORMENEX_Configuration.InputSetting);
            // 
            // chkOutput
            // 
            resources.ApplyResources(chkOutput, "chkOutput");
            chkOutput.Name = "chkOutput";
            chkOutput.UseVisualStyleBackColor = true;
            // 
            // chkInput
            // 
            resources.ApplyResources(chkInput, "chkInput");
            chkInput.Name = "chkInput";
            chkInput.UseVisualStyleBackColor = true;
            // 
            // tabRFC
            // 
            tabRFC.Controls.Add(groupBox8);
            tabRFC.Controls.Add(label2);
            tabRFC.Controls.Add(cmbFunctionMode);
            tabRFC.Controls.Add(numPresetValue);
            tabRFC.Controls.Add(label1);
            tabRFC.Controls.Add(groupBox2);
            tabRFC.Controls.Add(cmbFallbackMode);
            tabRFC.Controls.Add(label4);
            tabRFC.Controls.Add(cmbCounterSize);
            tabRFC.Controls.Add(label3);
            resources.ApplyResources(tabRFC, "tabRFC");
            tabRFC.Name = "tabRFC";
            tabRFC.UseVisualStyleBackColor = true;
            // 
            // cmbFunctionMode
            // 
            cmbFunctionMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbFunctionMode.FormattingEnabled = true;
            cmbFunctionMode.Items.AddRange(new object[] {
            resources.GetString("cmbFunctionMode.Items"),
            resources.GetString("cmbFunctionMode.Items1"),
            resources.GetString("cmbFunctionMode.Items2")});
            resources.ApplyResources(cmbFunctionMode, "cmbFunctionMode");
            cmbFunctionMode.Name = "cmbFunctionMode";
            // 
            // numPresetValue
            // 
            resources.ApplyResources(numPresetValue, "numPresetValue");
            numPresetValue.Name = "numPresetValue";
            // 
            // cmbFallbackMode
            // 
            cmbFallbackMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbFallbackMode.FormattingEnabled = true;
            cmbFallbackMode.Items.AddRange(new object[] {
            resources.GetString("cmbFallbackMode.Items"),
            resources.GetString("cmbFallbackMode.Items1"),
            resources.GetString("cmbFallbackMode.Items2")});
            resources.ApplyResources(cmbFallbackMode, "cmbFallbackMode");
            cmbFallbackMode.Name = "cmbFallbackMode";
            // 
            // cmbCounterSize
            // 
            cmbCounterSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbCounterSize.FormattingEnabled = true;
            cmbCounterSize.Items.AddRange(new object[] {
            resources.GetString("cmbCounterSize.Items"),
            resources.GetString("cmbCounterSize.Items1")});
            resources.ApplyResources(cmbCounterSize, "cmbCounterSize");
            cmbCounterSize.Name = "cmbCounterSize";
            // 
            // tabRVFC
            // 
            tabRVFC.Controls.Add(grpCounter);
            tabRVFC.Controls.Add(groupBox5);
            tabRVFC.Controls.Add(label8);
            tabRVFC.Controls.Add(cmbRVFCmode);
            tabRVFC.Controls.Add(grpRVFCTrigger);
            tabRVFC.Controls.Add(label9);
            tabRVFC.Controls.Add(grpAux);
            tabRVFC.Controls.Add(cmbRVFCfallback);
            tabRVFC.Controls.Add(grpFreqMode);
            resources.ApplyResources(tabRVFC, "tabRVFC");
            tabRVFC.Name = "tabRVFC";
            tabRVFC.UseVisualStyleBackColor = true;
            // 
            // grpCounter
            // 
            grpCounter.Controls.Add(tblReflexOutput);
            grpCounter.Controls.Add(label18);
            grpCounter.Controls.Add(nmThreshH);
            grpCounter.Controls.Add(cmbRVFCsize);
            grpCounter.Controls.Add(nmThreshL);
            grpCounter.Controls.Add(label17);
            grpCounter.Controls.Add(label7);
            grpCounter.Controls.Add(nmPreset);
            grpCounter.Controls.Add(label16);
            resources.ApplyResources(grpCounter, "grpCounter");
            grpCounter.Name = "grpCounter";
            grpCounter.TabStop = false;
            // 
            // tblReflexOutput
            // 
            resources.ApplyResources(tblReflexOutput, "tblReflexOutput");
            tblReflexOutput.Controls.Add(chkThresLOn1, 2, 3);
            tblReflexOutput.Controls.Add(chkThresLOn0, 1, 3);
            tblReflexOutput.Controls.Add(chkThresHOn1, 2, 1);
            tblReflexOutput.Controls.Add(chkReflexOut0, 1, 0);
            tblReflexOutput.Controls.Add(label21, 0, 0);
            tblReflexOutput.Controls.Add(chkThresMOn1, 2, 2);
            tblReflexOutput.Controls.Add(panel2, 0, 3);
            tblReflexOutput.Controls.Add(chkThresMOn0, 1, 2);
            tblReflexOutput.Controls.Add(panel1, 0, 1);
            tblReflexOutput.Controls.Add(label5, 0, 2);
            tblReflexOutput.Controls.Add(chkReflexOut1, 2, 0);
            tblReflexOutput.Controls.Add(chkThresHOn0, 1, 1);
            tblReflexOutput.Name = "tblReflexOutput";
            // 
            // chkThresLOn1
            // 
            resources.ApplyResources(chkThresLOn1, "chkThresLOn1");
            chkThresLOn1.Name = "chkThresLOn1";
            chkThresLOn1.UseVisualStyleBackColor = true;
            // 
            // chkThresLOn0
            // 
            resources.ApplyResources(chkThresLOn0, "chkThresLOn0");
            chkThresLOn0.Name = "chkThresLOn0";
            chkThresLOn0.UseVisualStyleBackColor = true;
            // 
            // chkThresHOn1
            // 
            resources.ApplyResources(chkThresHOn1, "chkThresHOn1");
            chkThresHOn1.Name = "chkThresHOn1";
            chkThresHOn1.UseVisualStyleBackColor = true;
            // 
            // chkReflexOut0
            // 
            resources.ApplyResources(chkReflexOut0, "chkReflexOut0");
            chkReflexOut0.Name = "chkReflexOut0";
            chkReflexOut0.UseVisualStyleBackColor = true;
            // 
            // label21
            // 
            resources.ApplyResources(label21, "label21");
            label21.Name = "label21";
            // 
            // chkThresMOn1
            // 
            resources.ApplyResources(chkThresMOn1, "chkThresMOn1");
            chkThresMOn1.Name = "chkThresMOn1";
            chkThresMOn1.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            panel2.Controls.Add(lblLessThanValue);
            panel2.Controls.Add(lblLessThan);
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // lblLessThanValue
            // 
            resources.ApplyResources(lblLessThanValue, "lblLessThanValue");
            lblLessThanValue.Name = "lblLessThanValue";
            // 
            // lblLessThan
            // 
            resources.ApplyResources(lblLessThan, "lblLessThan");
            lblLessThan.Name = "lblLessThan";
            // 
            // chkThresMOn0
            // 
            resources.ApplyResources(chkThresMOn0, "chkThresMOn0");
            chkThresMOn0.Name = "chkThresMOn0";
            chkThresMOn0.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            panel1.Controls.Add(lblMoreThanValue);
            panel1.Controls.Add(lblMoreThan);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // lblMoreThanValue
            // 
            resources.ApplyResources(lblMoreThanValue, "lblMoreThanValue");
            lblMoreThanValue.Name = "lblMoreThanValue";
            // 
            // lblMoreThan
            // 
            resources.ApplyResources(lblMoreThan, "lblMoreThan");
            lblMoreThan.Name = "lblMoreThan";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // chkReflexOut1
            // 
            resources.ApplyResources(chkReflexOut1, "chkReflexOut1");
            chkReflexOut1.Name = "chkReflexOut1";
            chkReflexOut1.UseVisualStyleBackColor = true;
            // 
            // chkThresHOn0
            // 
            resources.ApplyResources(chkThresHOn0, "chkThresHOn0");
            chkThresHOn0.Name = "chkThresHOn0";
            chkThresHOn0.UseVisualStyleBackColor = true;
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.Name = "label18";
            // 
            // nmThreshH
            // 
            resources.ApplyResources(nmThreshH, "nmThreshH");
            nmThreshH.Name = "nmThreshH";
            // 
            // cmbRVFCsize
            // 
            cmbRVFCsize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbRVFCsize.FormattingEnabled = true;
            cmbRVFCsize.Items.AddRange(new object[] {
            resources.GetString("cmbRVFCsize.Items"),
            resources.GetString("cmbRVFCsize.Items1")});
            resources.ApplyResources(cmbRVFCsize, "cmbRVFCsize");
            cmbRVFCsize.Name = "cmbRVFCsize";
            // 
            // nmThreshL
            // 
            resources.ApplyResources(nmThreshL, "nmThreshL");
            nmThreshL.Name = "nmThreshL";
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Name = "label17";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // nmPreset
            // 
            resources.ApplyResources(nmPreset, "nmPreset");
            nmPreset.Name = "nmPreset";
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // cmbRVFCmode
            // 
            cmbRVFCmode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbRVFCmode.FormattingEnabled = true;
            cmbRVFCmode.Items.AddRange(new object[] {
            resources.GetString("cmbRVFCmode.Items"),
            resources.GetString("cmbRVFCmode.Items1"),
            resources.GetString("cmbRVFCmode.Items2"),
            resources.GetString("cmbRVFCmode.Items3"),
            resources.GetString("cmbRVFCmode.Items4"),
            resources.GetString("cmbRVFCmode.Items5")});
            resources.ApplyResources(cmbRVFCmode, "cmbRVFCmode");
            cmbRVFCmode.Name = "cmbRVFCmode";
            // 
            // grpRVFCTrigger
            // 
            grpRVFCTrigger.Controls.Add(nmDeltaRVFC);
            grpRVFCTrigger.Controls.Add(chkCapture);
            grpRVFCTrigger.Controls.Add(lblThresholdL);
            grpRVFCTrigger.Controls.Add(lblThresholdH);
            grpRVFCTrigger.Controls.Add(chkThresholdL);
            grpRVFCTrigger.Controls.Add(chkThresholdH);
            grpRVFCTrigger.Controls.Add(chkOverflowRVFC);
            grpRVFCTrigger.Controls.Add(chkDeltaRVFC);
            grpRVFCTrigger.Controls.Add(chkValueChangeRVFC);
            resources.ApplyResources(grpRVFCTrigger, "grpRVFCTrigger");
            grpRVFCTrigger.Name = "grpRVFCTrigger";
            grpRVFCTrigger.TabStop = false;
            // 
            // nmDeltaRVFC
            // 
            resources.ApplyResources(nmDeltaRVFC, "nmDeltaRVFC");
            nmDeltaRVFC.Name = "nmDeltaRVFC";
            // 
            // chkCapture
            // 
            resources.ApplyResources(chkCapture, "chkCapture");
            chkCapture.Name = "chkCapture";
            chkCapture.UseVisualStyleBackColor = true;
            // 
            // lblThresholdL
            // 
            lblThresholdL.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(lblThresholdL, "lblThresholdL");
            lblThresholdL.Name = "lblThresholdL";
            // 
            // lblThresholdH
            // 
            lblThresholdH.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(lblThresholdH, "lblThresholdH");
            lblThresholdH.Name = "lblThresholdH";
            // 
            // chkThresholdL
            // 
            resources.ApplyResources(chkThresholdL, "chkThresholdL");
            chkThresholdL.Name = "chkThresholdL";
            chkThresholdL.UseVisualStyleBackColor = true;
            // 
            // chkThresholdH
            // 
            resources.ApplyResources(chkThresholdH, "chkThresholdH");
            chkThresholdH.Name = "chkThresholdH";
            chkThresholdH.UseVisualStyleBackColor = true;
            // 
            // chkOverflowRVFC
            // 
            resources.ApplyResources(chkOverflowRVFC, "chkOverflowRVFC");
            chkOverflowRVFC.Name = "chkOverflowRVFC";
            chkOverflowRVFC.UseVisualStyleBackColor = true;
            // 
            // chkDeltaRVFC
            // 
            resources.ApplyResources(chkDeltaRVFC, "chkDeltaRVFC");
            chkDeltaRVFC.Name = "chkDeltaRVFC";
            chkDeltaRVFC.UseVisualStyleBackColor = true;
            // 
            // chkValueChangeRVFC
            // 
            resources.ApplyResources(chkValueChangeRVFC, "chkValueChangeRVFC");
            chkValueChangeRVFC.Name = "chkValueChangeRVFC";
            chkValueChangeRVFC.UseVisualStyleBackColor = true;
            // 
            // grpAux
            // 
            grpAux.Controls.Add(lblCaptureSuf);
            grpAux.Controls.Add(lblPreselectionSuf);
            grpAux.Controls.Add(chkCaptureOut);
            grpAux.Controls.Add(chkPreselection);
            resources.ApplyResources(grpAux, "grpAux");
            grpAux.Name = "grpAux";
            grpAux.TabStop = false;
            // 
            // lblCaptureSuf
            // 
            resources.ApplyResources(lblCaptureSuf, "lblCaptureSuf");
            lblCaptureSuf.Name = "lblCaptureSuf";
            // 
            // lblPreselectionSuf
            // 
            resources.ApplyResources(lblPreselectionSuf, "lblPreselectionSuf");
            lblPreselectionSuf.Name = "lblPreselectionSuf";
            // 
            // chkCaptureOut
            // 
            resources.ApplyResources(chkCaptureOut, "chkCaptureOut");
            chkCaptureOut.Name = "chkCaptureOut";
            chkCaptureOut.UseVisualStyleBackColor = true;
            // 
            // chkPreselection
            // 
            resources.ApplyResources(chkPreselection, "chkPreselection");
            chkPreselection.Name = "chkPreselection";
            chkPreselection.UseVisualStyleBackColor = true;
            // 
            // cmbRVFCfallback
            // 
            cmbRVFCfallback.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbRVFCfallback.FormattingEnabled = true;
            cmbRVFCfallback.Items.AddRange(new object[] {
            resources.GetString("cmbRVFCfallback.Items"),
            resources.GetString("cmbRVFCfallback.Items1"),
            resources.GetString("cmbRVFCfallback.Items2")});
            resources.ApplyResources(cmbRVFCfallback, "cmbRVFCfallback");
            cmbRVFCfallback.Name = "cmbRVFCfallback";
            // 
            // grpFreqMode
            // 
            grpFreqMode.Controls.Add(chk1sec);
            grpFreqMode.Controls.Add(chk100ms);
            resources.ApplyResources(grpFreqMode, "grpFreqMode");
            grpFreqMode.Name = "grpFreqMode";
            grpFreqMode.TabStop = false;
            // 
            // chk1sec
            // 
            resources.ApplyResources(chk1sec, "chk1sec");
            chk1sec.Name = "chk1sec";
            chk1sec.TabStop = true;
            chk1sec.UseVisualStyleBackColor = true;
            // 
            // chk100ms
            // 
            resources.ApplyResources(chk100ms, "chk100ms");
            chk100ms.Name = "chk100ms";
            chk100ms.TabStop = true;
            chk100ms.UseVisualStyleBackColor = true;
            // 
            // tabPWM
            // 
            tabPWM.Controls.Add(panel5);
            tabPWM.Controls.Add(panel4);
            tabPWM.Controls.Add(cmbPWMmode);
            tabPWM.Controls.Add(label19);
            tabPWM.Controls.Add(label6);
            tabPWM.Controls.Add(groupBox9);
            tabPWM.Controls.Add(cmbPulseFallback);
            tabPWM.Controls.Add(groupBox7);
            tabPWM.Controls.Add(grpTimeBase);
            resources.ApplyResources(tabPWM, "tabPWM");
            tabPWM.Name = "tabPWM";
            tabPWM.UseVisualStyleBackColor = true;
            // 
            // panel5
            // 
            panel5.Controls.Add(nmNumPulse);
            panel5.Controls.Add(lblNumPulse);
            resources.ApplyResources(panel5, "panel5");
            panel5.Name = "panel5";
            // 
            // nmNumPulse
            // 
            resources.ApplyResources(nmNumPulse, "nmNumPulse");
            nmNumPulse.Name = "nmNumPulse";
            // 
            // lblNumPulse
            // 
            resources.ApplyResources(lblNumPulse, "lblNumPulse");
            lblNumPulse.Name = "lblNumPulse";
            // 
            // panel4
            // 
            panel4.Controls.Add(numDuty);
            panel4.Controls.Add(lblDutyCycle);
            panel4.Controls.Add(lblPercent);
            resources.ApplyResources(panel4, "panel4");
            panel4.Name = "panel4";
            // 
            // numDuty
            // 
            resources.ApplyResources(numDuty, "numDuty");
            numDuty.Name = "numDuty";
            // 
            // lblDutyCycle
            // 
            resources.ApplyResources(lblDutyCycle, "lblDutyCycle");
            lblDutyCycle.Name = "lblDutyCycle";
            // 
            // lblPercent
            // 
            resources.ApplyResources(lblPercent, "lblPercent");
            lblPercent.Name = "lblPercent";
            // 
            // cmbPWMmode
            // 
            cmbPWMmode.DataSource = pulseModeBindingSource;
            cmbPWMmode.DisplayMember = "Name";
            cmbPWMmode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbPWMmode.FormattingEnabled = true;
            resources.ApplyResources(cmbPWMmode, "cmbPWMmode");
            cmbPWMmode.Name = "cmbPWMmode";
            cmbPWMmode.ValueMember = "Mode";
            // 
            // pulseModeBindingSource
            // 
            pulseModeBindingSource.DataSource = typeof(Pulse.PulseMode);
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Name = "label19";
            // 
            // cmbPulseFallback
            // 
            cmbPulseFallback.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbPulseFallback.FormattingEnabled = true;
            cmbPulseFallback.Items.AddRange(new object[] {
            resources.GetString("cmbPulseFallback.Items"),
            resources.GetString("cmbPulseFallback.Items1"),
            resources.GetString("cmbPulseFallback.Items2")});
            resources.ApplyResources(cmbPulseFallback, "cmbPulseFallback");
            cmbPulseFallback.Name = "cmbPulseFallback";
            // 
            // grpTimeBase
            // 
            grpTimeBase.Controls.Add(chkTimeBase4);
            grpTimeBase.Controls.Add(chkTimeBase3);
            grpTimeBase.Controls.Add(chkTimeBase2);
            grpTimeBase.Controls.Add(chkTimeBase1);
            resources.ApplyResources(grpTimeBase, "grpTimeBase");
            grpTimeBase.Name = "grpTimeBase";
            grpTimeBase.TabStop = false;
            // 
            // chkTimeBase4
            // 
            resources.ApplyResources(chkTimeBase4, "chkTimeBase4");
            chkTimeBase4.Name = "chkTimeBase4";
            chkTimeBase4.TabStop = true;
            chkTimeBase4.Tag = "3";
            chkTimeBase4.UseVisualStyleBackColor = true;
            // 
            // chkTimeBase3
            // 
            resources.ApplyResources(chkTimeBase3, "chkTimeBase3");
            chkTimeBase3.Name = "chkTimeBase3";
            chkTimeBase3.TabStop = true;
            chkTimeBase3.Tag = "2";
            chkTimeBase3.UseVisualStyleBackColor = true;
            // 
            // chkTimeBase2
            // 
            resources.ApplyResources(chkTimeBase2, "chkTimeBase2");
            chkTimeBase2.Name = "chkTimeBase2";
            chkTimeBase2.TabStop = true;
            chkTimeBase2.Tag = "1";
            chkTimeBase2.UseVisualStyleBackColor = true;
            // 
            // chkTimeBase1
            // 
            resources.ApplyResources(chkTimeBase1, "chkTimeBase1");
            chkTimeBase1.Name = "chkTimeBase1";
            chkTimeBase1.TabStop = true;
            chkTimeBase1.Tag = "0";
            chkTimeBase1.UseVisualStyleBackColor = true;
            // 
            // numericUpDown1
            // 
            resources.ApplyResources(numericUpDown1, "numericUpDown1");
            numericUpDown1.Name = "numericUpDown1";
            // 
            // comboBox8
            // 
            comboBox8.FormattingEnabled = true;
            comboBox8.Items.AddRange(new object[] {
            resources.GetString("comboBox8.Items"),
            resources.GetString("comboBox8.Items1")});
            resources.ApplyResources(comboBox8, "comboBox8");
            comboBox8.Name = "comboBox8";
            // 
            // numericUpDown2
            // 
            resources.ApplyResources(numericUpDown2, "numericUpDown2");
            numericUpDown2.Name = "numericUpDown2";
            // 
            // comboBox9
            // 
            comboBox9.FormattingEnabled = true;
            comboBox9.Items.AddRange(new object[] {
            resources.GetString("comboBox9.Items"),
            resources.GetString("comboBox9.Items1")});
            resources.ApplyResources(comboBox9, "comboBox9");
            comboBox9.Name = "comboBox9";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // radioButton3
            // 
            resources.ApplyResources(radioButton3, "radioButton3");
            radioButton3.Name = "radioButton3";
            radioButton3.TabStop = true;
            radioButton3.UseVisualStyleBackColor = true;
            // 
            // label28
            // 
            resources.ApplyResources(label28, "label28");
            label28.Name = "label28";
            // 
            // radioButton4
            // 
            resources.ApplyResources(radioButton4, "radioButton4");
            radioButton4.Name = "radioButton4";
            radioButton4.TabStop = true;
            radioButton4.UseVisualStyleBackColor = true;
            // 
            // ProfileImageList
            // 
            ProfileImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ProfileImageList.ImageStream")));
            ProfileImageList.TransparentColor = System.Drawing.Color.Transparent;
            ProfileImageList.Images.SetKeyName(0, "CANopen.JPG");
            ProfileImageList.Images.SetKeyName(1, "genericIO.JPG");
            ProfileImageList.Images.SetKeyName(2, "DrivesAndMotion.JPG");
            ProfileImageList.Images.SetKeyName(3, "ClosedLoopCont.JPG");
            ProfileImageList.Images.SetKeyName(4, "IEC.JPG");
            ProfileImageList.Images.SetKeyName(5, "Encoder.bmp");
            ProfileImageList.Images.SetKeyName(6, "AGP3300-L1-D24.gif");
            ProfileImageList.Images.SetKeyName(7, "LORMENEX.JPG");
            // 
            // ctrlModuleInfo
            // 
            resources.ApplyResources(ctrlModuleInfo, "ctrlModuleInfo");
            ctrlModuleInfo.Name = "ctrlModuleInfo";
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Name = "btnHelp";
            btnHelp.UseVisualStyleBackColor = true;
            // 
            // LORMENEX_Base
            // 
            this.AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = btnCancel;
            this.Controls.Add(btnHelp);
            this.Controls.Add(panel3);
            this.Controls.Add(ctrlModuleInfo);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
            this.Name = "LORMENEX_Base";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.LORMENEX_Base_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LORMENEX_Base_FormClosing);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(nmDeltaRFC)).EndInit();
            groupBox7.ResumeLayout(false);
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(numCoefficient)).EndInit();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            groupBox8.ResumeLayout(false);
            groupBox8.PerformLayout();
            groupBox9.ResumeLayout(false);
            groupBox9.PerformLayout();
            panel3.ResumeLayout(false);
            tabLORMENEXControl.ResumeLayout(false);
            tabInfo.ResumeLayout(false);
            pnlInformation.Panel1.ResumeLayout(false);
            pnlInformation.Panel2.ResumeLayout(false);
            pnlInformation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(picBigModuleImg)).EndInit();
            tabIO.ResumeLayout(false);
            tabIO.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel2.ResumeLayout(false);
            splitContainer2.ResumeLayout(false);
            groupBox6.ResumeLayout(false);
            groupBox6.PerformLayout();
            groupBox10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(grdOutputSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(fallBackOptionNamesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(bindOutputSetting)).EndInit();
            groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(grdInputSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(filteringOptionNamesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(bindInputSetting)).EndInit();
            tabRFC.ResumeLayout(false);
            tabRFC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(numPresetValue)).EndInit();
            tabRVFC.ResumeLayout(false);
            tabRVFC.PerformLayout();
            grpCounter.ResumeLayout(false);
            grpCounter.PerformLayout();
            tblReflexOutput.ResumeLayout(false);
            tblReflexOutput.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(nmThreshH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(nmThreshL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(nmPreset)).EndInit();
            grpRVFCTrigger.ResumeLayout(false);
            grpRVFCTrigger.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(nmDeltaRVFC)).EndInit();
            grpAux.ResumeLayout(false);
            grpAux.PerformLayout();
            grpFreqMode.ResumeLayout(false);
            grpFreqMode.PerformLayout();
            tabPWM.ResumeLayout(false);
            tabPWM.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(nmNumPulse)).EndInit();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(numDuty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pulseModeBindingSource)).EndInit();
            grpTimeBase.ResumeLayout(false);
            grpTimeBase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numericUpDown2)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.TabControl tabLORMENEXControl;
        private System.Windows.Forms.TabPage tabIO;
        private System.Windows.Forms.DataGridView grdInputSetting;
        /// <summary>
        /// Typed as InputSetting at design time so the grid columns can bind by property name; Load
        /// swaps in the I/O handler's live array.
        /// </summary>
        private System.Windows.Forms.BindingSource bindInputSetting;
        private System.Windows.Forms.DataGridView grdOutputSetting;
        private System.Windows.Forms.BindingSource bindOutputSetting;
        private System.Windows.Forms.CheckBox chkOutput;
        private System.Windows.Forms.CheckBox chkInput;
        private System.Windows.Forms.TabPage tabRFC;
        private System.Windows.Forms.TabPage tabInfo;
        private System.Windows.Forms.ComboBox cmbFunctionMode;
        private System.Windows.Forms.ComboBox cmbFallbackMode;
        private System.Windows.Forms.ComboBox cmbPulseFallback;
        private System.Windows.Forms.TabPage tabRVFC;
        private System.Windows.Forms.ComboBox cmbRVFCmode;
        private System.Windows.Forms.ComboBox cmbRVFCfallback;
        private System.Windows.Forms.TabPage tabPWM;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.ComboBox comboBox8;
        private System.Windows.Forms.NumericUpDown numericUpDown2;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.ComboBox comboBox9;
        private System.Windows.Forms.NumericUpDown numPresetValue;
        private System.Windows.Forms.CheckBox chkOverflow;
        private System.Windows.Forms.CheckBox chkDelta;
        private System.Windows.Forms.CheckBox chkValueChange;
        private System.Windows.Forms.ComboBox cmbCounterSize;
        private System.Windows.Forms.RadioButton chk1sec;
        private System.Windows.Forms.RadioButton chk100ms;
        private System.Windows.Forms.TextBox txtFreq;        
        private System.Windows.Forms.TextBox txtCycle;
        private System.Windows.Forms.NumericUpDown numCoefficient;
        private System.Windows.Forms.RadioButton chkTimeBase4;
        private System.Windows.Forms.RadioButton chkTimeBase3;
        private System.Windows.Forms.RadioButton chkTimeBase2;
        private System.Windows.Forms.RadioButton chkTimeBase1;
        private System.Windows.Forms.NumericUpDown numDuty;
        private System.Windows.Forms.Label lblCoefficient;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private DialogHeader ctrlModuleInfo;
        private System.Windows.Forms.SplitContainer pnlInformation;
        private System.Windows.Forms.PictureBox picBigModuleImg;                
        private System.Windows.Forms.GroupBox grpFreqMode;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.NumericUpDown nmDeltaRFC;
        private System.Windows.Forms.GroupBox grpTimeBase;
        /// <summary>
        /// The grid handlers cast a combo column's DataSource to BindingSource, so both option
        /// lists must stay BindingSource objects.
        /// </summary>
        private System.Windows.Forms.BindingSource filteringOptionNamesBindingSource;
        private System.Windows.Forms.BindingSource fallBackOptionNamesBindingSource;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.CheckBox chkInEnable;
        private System.Windows.Forms.CheckBox chkOutEnable;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label lblFrepUnit;
        private System.Windows.Forms.Label lblCycleUnit;
        private System.Windows.Forms.ImageList ProfileImageList;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.CheckBox chkChannelRVFC;
        private System.Windows.Forms.ComboBox cmbChannelRVFC;
        private System.Windows.Forms.CheckBox chkChannelRFC;
        private System.Windows.Forms.ComboBox cmbChannelRFC;
        private System.Windows.Forms.CheckBox chkEnabledPulse;
        private System.Windows.Forms.ComboBox cmbChannelPulse;
        private System.Windows.Forms.ComboBox cmbPWMmode;
        private System.Windows.Forms.NumericUpDown nmNumPulse;
        private System.Windows.Forms.Label lblDutyCycle;
        private System.Windows.Forms.Label lblNumPulse;

        private System.Windows.Forms.BindingSource pulseModeBindingSource;
        private System.Windows.Forms.Label lblPercent;
        private System.Windows.Forms.Label lblCycleLabel;
        private System.Windows.Forms.Label lblFrequecy;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.GroupBox grpCounter;
        private System.Windows.Forms.TableLayoutPanel tblReflexOutput;
        private System.Windows.Forms.CheckBox chkThresLOn1;
        private System.Windows.Forms.CheckBox chkReflexOut1;
        private System.Windows.Forms.CheckBox chkThresLOn0;
        private System.Windows.Forms.CheckBox chkThresHOn1;
        private System.Windows.Forms.CheckBox chkThresMOn1;
        private System.Windows.Forms.CheckBox chkThresHOn0;
        private System.Windows.Forms.CheckBox chkThresMOn0;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblLessThanValue;
        private System.Windows.Forms.Label lblLessThan;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblMoreThanValue;
        private System.Windows.Forms.Label lblMoreThan;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nmThreshH;
        private System.Windows.Forms.ComboBox cmbRVFCsize;
        private System.Windows.Forms.NumericUpDown nmThreshL;
        private System.Windows.Forms.NumericUpDown nmPreset;
        private System.Windows.Forms.GroupBox grpAux;
        private System.Windows.Forms.Label lblCaptureSuf;
        private System.Windows.Forms.Label lblPreselectionSuf;
        private System.Windows.Forms.CheckBox chkCaptureOut;
        private System.Windows.Forms.CheckBox chkPreselection;
        private System.Windows.Forms.GroupBox grpRVFCTrigger;
        private System.Windows.Forms.NumericUpDown nmDeltaRVFC;
        private System.Windows.Forms.CheckBox chkCapture;
        private System.Windows.Forms.Label lblThresholdL;
        private System.Windows.Forms.Label lblThresholdH;
        private System.Windows.Forms.CheckBox chkThresholdL;
        private System.Windows.Forms.CheckBox chkThresholdH;
        private System.Windows.Forms.CheckBox chkOverflowRVFC;
        private System.Windows.Forms.CheckBox chkDeltaRVFC;
        private System.Windows.Forms.CheckBox chkValueChangeRVFC;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn clmbMaskedOut;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewCheckBoxColumn clmbMasked;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn4;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.CheckBox chkReflexOut0;

        private norlatia.Misc.HelpButton btnHelp;                
        #region Constructors

        /// <summary>
        /// pObjectDictionary is handed to all four handlers. pConfigurationData is kept only so
        /// FormClosing can check the changes and report errors.
        /// </summary>
        public LORMENEX_Base(norlatia.CatalogManager.ConfigurationData pObjectDictionary,
                        norlatia.CatalogManager.ConfigurationData pConfigurationData,
                        System.Drawing.Image bmpBitmap,
                        norlatia.CatalogManager.IModularUnit pUnit)
        {
            //Keep a reference to our datamodel since we may need to add or remove visible supported feature in the datamodel
            m_pConfigurationData = pConfigurationData;            
            // Must run first, because everything after it passes the created controls to the
            // handlers.
            InitializeComponent();
            // In design mode the form keeps its controls but gets no handlers or wiring.
            if (DesignMode)
                return;

            ctrlModuleInfo.SetModuleHeaderData(bmpBitmap, pUnit);

            //Group the output association groupboxes 
            Control[] rfcGroups = new Control[]{grpCounter, grpAux};
            // rfcGroups and pwmGroups are both passed to the very fast counter, and pwmGroups also
            // holds grpFreqMode, which is passed to it separately.
            Control[] pwmGroups = new Control[]{grpFreqMode};

            // The order of this array matters: entry 0 goes to the very fast counter, entry 1 to
            // the fast counter and entry 2 to the pulse handler, and the whole array goes to
            // StandardIOWarner.
            ChannelSelectorCheckBox[] pairs = new ChannelSelectorCheckBox[]
            {
                new ChannelSelectorCheckBox(cmbChannelRVFC, chkChannelRVFC, 2),
                new ChannelSelectorCheckBox(cmbChannelRFC, chkChannelRFC, 2 ),
                new ChannelSelectorCheckBox(cmbChannelPulse, chkEnabledPulse, 2 )
            };

			// Bundles the threshold value labels, the two reflex output check boxes and the
			// capture and preselection suffix labels for the very fast counter.
			VeryFastCounterCtrls ctControls = new VeryFastCounterCtrls(lblMoreThanValue, lblLessThanValue, lblThresholdH, lblThresholdL, 
                //Name AuxOut1 AuxOut2 AuxCap. AuxPre.                                                                                     
                chkReflexOut0, chkReflexOut1, lblCaptureSuf, lblPreselectionSuf );
            // The very fast counter gets the most controls: frequency mode group, size selector,
            // both group arrays, trigger group, channel selector and the bundled controls.
            m_VeryFastCounters = new VeryFastCounter(pObjectDictionary, grpFreqMode, new SizeSelector(cmbRVFCsize, false), pwmGroups, rfcGroups, grpRVFCTrigger, pairs[0], ctControls );
            m_FastCounters = new FastCounter(pObjectDictionary, new SizeSelector(cmbCounterSize, false), pairs[1] );
            m_Pulse = new Pulse(pObjectDictionary, pairs[2], grpTimeBase, txtCycle, txtFreq, lblCycleUnit, lblFrepUnit);
            // The I/O handler gets only the two enable check boxes. The grids are bound to its
            // arrays later, in Load.
            m_IOSetting = new IOSetting( pObjectDictionary, chkInEnable, chkOutEnable );

            //FOR STANDARD MODULES, ADD A WARNING IF IN MANUALLY SET AN IN- AND OUTPUT THAT DOESNT EXIST
            new StandardIOWarner(pairs, m_IOSetting); 	        
			
			// Controls are registered with their handlers here in the constructor, so they are in
			// place before handler.Load() runs in LORMENEX_Base_Load.
			m_VeryFastCounters.SetNumericControl( nmThreshH, NumericItems.ThresholdH);
			m_VeryFastCounters.SetNumericControl( nmThreshL, NumericItems.ThresholdL);
            m_VeryFastCounters.SetNumericControl( nmPreset, NumericItems.Preset );
            m_VeryFastCounters.SetNumericControl(nmDeltaRVFC, NumericItems.Delta);
			
			// Trigger check boxes of the very fast counter. Each one is keyed by a CheckBoxItems
			// value, so one check box per item.
			m_VeryFastCounters.SetCheckBox(chkOverflowRVFC, CheckBoxItems.Overflow );
			m_VeryFastCounters.SetCheckBox(chkValueChangeRVFC, CheckBoxItems.ValueChange );
			m_VeryFastCounters.SetCheckBox(chkCapture, CheckBoxItems.Capture );
			m_VeryFastCounters.SetCheckBox(chkThresholdH, CheckBoxItems.ThresholdH );
			m_VeryFastCounters.SetCheckBox(chkThresholdL, CheckBoxItems.ThresholdL );
            m_VeryFastCounters.SetCheckBox(chkDeltaRVFC, CheckBoxItems.Delta);
			
			// Auxiliary input options. These use SetAuxCheckBox, like the reflex output matrix
			// below, and not SetCheckBox.
			m_VeryFastCounters.SetAuxCheckBox(chkCaptureOut, AuxItems.AuxInCapture);
			m_VeryFastCounters.SetAuxCheckBox(chkPreselection, AuxItems.AuxInPreselection);
			
			m_VeryFastCounters.SetAuxCheckBox(chkReflexOut0, AuxItems.AuxOutEnabled1);
			m_VeryFastCounters.SetAuxCheckBox(chkReflexOut1, AuxItems.AuxOutEnabled2);
			// Each row of tblReflexOutput maps to a zone: the H row is Zone3, the M row is Zone2
			// and the L row is Zone1. The On0 column (table column 1) is Channel1 and the On1
			// column (column 2) is Channel2. For example, chkThresMOn1 sits at cell (2, 2) and
			// drives AuxOutZone2Channel2.
			m_VeryFastCounters.SetAuxCheckBox(chkThresHOn0, AuxItems.AuxOutZone3Channel1);
			m_VeryFastCounters.SetAuxCheckBox(chkThresHOn1, AuxItems.AuxOutZone3Channel2);
			m_VeryFastCounters.SetAuxCheckBox(chkThresMOn0, AuxItems.AuxOutZone2Channel1);
			m_VeryFastCounters.SetAuxCheckBox(chkThresMOn1, AuxItems.AuxOutZone2Channel2);
			m_VeryFastCounters.SetAuxCheckBox(chkThresLOn0, AuxItems.AuxOutZone1Channel1);
			m_VeryFastCounters.SetAuxCheckBox(chkThresLOn1, AuxItems.AuxOutZone1Channel2);
			
			// The same ConfigureItems keys are reused by each handler, so Fallback and CounterMode
			// name a different combo box in each one.
			m_VeryFastCounters.SetComboBox( cmbRVFCfallback, ConfigureItems.Fallback );
			m_VeryFastCounters.SetComboBox( cmbRVFCmode, ConfigureItems.CounterMode );
			
			// The fast counter registers only a preset and a delta value; it has no threshold
			// controls.
			m_FastCounters.SetNumericControl( numPresetValue, NumericItems.Preset );
			m_FastCounters.SetNumericControl( nmDeltaRFC, NumericItems.Delta);
			
			m_FastCounters.SetCheckBox(chkOverflow, CheckBoxItems.Overflow );
			m_FastCounters.SetCheckBox(chkValueChange, CheckBoxItems.ValueChange );
			m_FastCounters.SetCheckBox(chkDelta, CheckBoxItems.Delta );
			
			m_FastCounters.SetComboBox( cmbFallbackMode, ConfigureItems.Fallback );
			m_FastCounters.SetComboBox( cmbFunctionMode, ConfigureItems.CounterMode );            
			
			// numCoefficient is registered as the Period item of the pulse handler.
			m_Pulse.SetNumericControl(numCoefficient, NumericItems.Period);
			m_Pulse.SetNumericControl(numDuty, NumericItems.Duty);
			m_Pulse.SetComboBox( cmbPulseFallback, ConfigureItems.Fallback );
			m_Pulse.SetComboBox( cmbPWMmode, ConfigureItems.CounterMode );
			m_Pulse.SetNumericControl( nmNumPulse, NumericItems.NumPulse );
			
            // This array fixes the load and save order and is the only list LORMENEX_Base_Load and
            // LORMENEX_Base_FormClosing walk. A handler left out here is never loaded or saved.
            m_aryHandlers = new ILoadAndSave[]{m_IOSetting, m_FastCounters, m_VeryFastCounters, m_Pulse};

            // Swaps the stored values of the output grid's mask column, so a cell shows as checked
            // when its row's _bMasked is false. The input grid's clmbMasked keeps the default
            // mapping.
            clmbMaskedOut.TrueValue = false;
            clmbMaskedOut.FalseValue = true;
        }
        #endregion

        /// <summary>
        /// Runs in three steps. First the handlers load, in array order. Next the combo columns get
        /// their option lists. Last the grids get their rows. With the options already in place,
        /// the first formatting of each row finds the lists filled instead of the empty typed
        /// sources.
        /// </summary>
        private void LORMENEX_Base_Load(object sender, EventArgs e)
        {
            // The same design-mode guard as in the constructor, since m_aryHandlers is not filled
            // in the designer.
            if (DesignMode)
                return;
            //pull configuations from the datamodel
            foreach (ILoadAndSave handler in m_aryHandlers)
                handler.Load();

            //Connect combobox
            filteringOptionNamesBindingSource.DataSource = FilteringOptionNames.GetFilteringOptionNames();
            fallBackOptionNamesBindingSource.DataSource = FallBackOptionNames.GetFallBackOptionNames();

            //Connect gridviews
            bindOutputSetting.DataSource = m_IOSetting._aryOutSettings;
            bindInputSetting.DataSource = m_IOSetting._aryInSettings;

            // Hands this form to the help button.
            btnHelp.SetForm(this);
        }

        /// <summary>
        /// Any close other than OK skips this block, so the handlers save nothing. After an OK,
        /// every handler saves before the check. If errors are shown, the close is cancelled and
        /// the form stays open with those values already saved. Pressing OK again saves and checks
        /// again.
        /// </summary>
        private void LORMENEX_Base_FormClosing(object sender, FormClosingEventArgs e)
        {
            //Save to datamodel            
            if (DialogResult == DialogResult.OK)
			{
	            foreach (ILoadAndSave handler in m_aryHandlers)
	                handler.Save();
					
	            // The result of ReflectChangesToNode is wrapped for display. ShowErrorMessages
	            // returning true means errors were shown to the user.
	            ConfigurationData.ConfigurationErrorText errorText = new ConfigurationData.ConfigurationErrorText(m_pConfigurationData.ReflectChangesToNode());
	            if (errorText.ShowErrorMessages(this))
	                e.Cancel = true;			
			}
        }

        /// <summary>
        /// Sets the enabled state of the coefficient, cycle and frequency labels and of both
        /// read-only text boxes from nmPreset.Enabled, not from the sender.
        /// </summary>
        private void numCoefficient_EnabledChanged(object sender, EventArgs e)
        {
            bool bEnabled = nmPreset.Enabled;
            lblCoefficient.Enabled = bEnabled;
            lblCycleLabel.Enabled = bEnabled;            
            txtCycle.Enabled = bEnabled;
            lblCycleUnit.Enabled = bEnabled;
            lblFrequecy.Enabled = bEnabled;
            txtFreq.Enabled = bEnabled;
            lblFrepUnit.Enabled = bEnabled;
        }

        private void nmDeltaRVFC_EnabledChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Mono's combo box cells of the fallback and filter columns would show the enum's own
        /// name: they show the option's name. Each option list is in the order of the values, so
        /// a value is the place of its option in the list. A value that has no place there (a
        /// stored number other than 0..2) is left as it is.
        /// </summary>
        private void grdSetting_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The (int) unboxing cast needs the enum's underlying type to be int. Any enum cell
            // must sit in a combo column whose DataSource is a BindingSource, or the casts throw.
            // For example, with three options a value of 1 displays pOptions[1].ToString(), while
            // a stored 5 fails the count check and is shown unchanged.
            if (e.Value is Enum)
            {
                BindingSource pOptions = (BindingSource)((DataGridViewComboBoxColumn)((DataGridView)sender).Columns[e.ColumnIndex]).DataSource;
                if ((int)e.Value < pOptions.Count)
                    e.Value = pOptions[(int)e.Value].ToString();
            }
        }

        /// <summary>
        /// Mono's combo box cell opens its list at the first option: it opens at the cell's own,
        /// where the list has one.
        /// </summary>
        private void grdSetting_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Uses the same bound as the formatting handler. For example, a cell holding value 2
            // in a three-item list opens with index 2 selected; a value of 3 or more leaves the
            // control's own selection.
            if (e.Control is DataGridViewComboBoxEditingControl && (int)((DataGridView)sender).CurrentCell.Value < ((ComboBox)e.Control).Items.Count)
                ((ComboBox)e.Control).SelectedIndex = (int)((DataGridView)sender).CurrentCell.Value;
        }

        /// <summary>
        /// Mono's combo box cell hands the name of the chosen option to the enum's converter, which
        /// reads "0" and "1" as other values and fails on the other names. Where the cell is then
        /// validated or fails, the edit is dropped and the row takes the value of the option chosen
        /// (its place in the list).
        /// </summary>
        private void grdSetting_CommitEdit(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Fires for every cell the grid validates, but only acts while a combo box is being
            // edited; check box and text cells fall through untouched.
            DataGridView grdSetting = (DataGridView)sender;
            DataGridViewComboBoxEditingControl pCombo = grdSetting.EditingControl as DataGridViewComboBoxEditingControl;
            if (pCombo != null)
            {
                // Turns the chosen index back into the cell's own enum type. For example, index 1
                // becomes the value 1 of that enum. The cell must already hold a non-null value,
                // because its type is taken from it.
                object eValue = Enum.ToObject(grdSetting.CurrentCell.Value.GetType(), pCombo.SelectedIndex);
                // Drops the edit before writing, so the grid's own conversion of the option name
                // does not run; the value is then set on the cell directly.
                grdSetting.CancelEdit();
                grdSetting.CurrentCell.Value = eValue;
                e.Cancel = true;
            }
        }
    }
}
