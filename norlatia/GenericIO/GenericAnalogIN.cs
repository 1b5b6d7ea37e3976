/*
 * A settings panel with a channel mode selector and numeric fields for offset, prescale,
 * thresholds and deltas. LoadSettings keeps the configuration and, only when the unit's strategy
 * returns a nonzero main index for IO_TYPE.AIN, creates an ILoadAndSave object from this panel and
 * that configuration and calls Load. ConfirmSettings calls Save on that object, so it does nothing
 * unless an earlier LoadSettings created it.
 */
namespace norlatia.GenericIO
{
    using norlatia;
    using norlatia.CatalogManager;
    using norlatia.ModularConfigHandler;
    using System.ComponentModel;
    using System.IO;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    internal class GenericAnalogIN : UserControl, LORMENEX_Configuration.SettingPanel
    {
        private IContainer components = null;
        private GroupBox groupBox1;
        private Label label3;
        internal CheckBox chkThresholdL;
        internal CheckBox chkThresholdH;
        internal NumericUpDown nmDeltaBoth;
        internal NumericUpDown nmThreshL;
        internal NumericUpDown nmThreshH;
        internal NumericUpDown nmOffset;
        internal NumericUpDown nmPrescale;
        public Channel_Mode_Selector_Generic ctrlChannel_Mode_Selector_Generic;
        internal CheckBox chkDeltaPositive;
        internal NumericUpDown nmDeltaPositive;
        internal CheckBox chkDeltaNegative;
        internal NumericUpDown nmDeltaNegative;
        internal CheckBox chkDeltaBoth;
        private ConfigurationData m_pObjectDictionary;
        private ILoadAndSave m_pGen_AnalogIn;

        protected override void Dispose(bool disposing)
        {
            // Components are released only when disposing is true and the container exists, while
            // base.Dispose runs in every case.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.SplitContainer splitContainer1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericAnalogIN));
            this.ctrlChannel_Mode_Selector_Generic = new norlatia.GenericIO.Channel_Mode_Selector_Generic();
            this.nmOffset = new System.Windows.Forms.NumericUpDown();
            this.nmPrescale = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkDeltaPositive = new System.Windows.Forms.CheckBox();
            this.nmDeltaPositive = new System.Windows.Forms.NumericUpDown();
            this.chkDeltaNegative = new System.Windows.Forms.CheckBox();
            this.nmDeltaNegative = new System.Windows.Forms.NumericUpDown();
            this.chkDeltaBoth = new System.Windows.Forms.CheckBox();
            this.chkThresholdL = new System.Windows.Forms.CheckBox();
            this.chkThresholdH = new System.Windows.Forms.CheckBox();
            this.nmDeltaBoth = new System.Windows.Forms.NumericUpDown();
            this.nmThreshL = new System.Windows.Forms.NumericUpDown();
            this.nmThreshH = new System.Windows.Forms.NumericUpDown();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();

            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            this.nmOffset.BeginInit();
            this.nmPrescale.BeginInit();
            this.groupBox1.SuspendLayout();
            this.nmDeltaPositive.BeginInit();
            this.nmDeltaNegative.BeginInit();
            this.nmDeltaBoth.BeginInit();
            this.nmThreshL.BeginInit();
            this.nmThreshH.BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(splitContainer1, "splitContainer1");
            splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(this.ctrlChannel_Mode_Selector_Generic);
            splitContainer1.Panel2.Controls.Add(this.nmOffset);
            splitContainer1.Panel2.Controls.Add(this.nmPrescale);
            splitContainer1.Panel2.Controls.Add(this.label3);
            splitContainer1.Panel2.Controls.Add(label2);
            splitContainer1.Panel2.Controls.Add(this.groupBox1);
            resources.ApplyResources(ctrlChannel_Mode_Selector_Generic, "ctrlChannel_Mode_Selector_Generic");
            ctrlChannel_Mode_Selector_Generic.Name = "ctrlChannel_Mode_Selector_Generic";
            resources.ApplyResources(nmOffset, "nmOffset");
            nmOffset.Name = "nmOffset";
            resources.ApplyResources(nmPrescale, "nmPrescale");
            nmPrescale.Name = "nmPrescale";
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            this.groupBox1.Controls.Add(this.chkDeltaPositive);
            this.groupBox1.Controls.Add(this.nmDeltaPositive);
            this.groupBox1.Controls.Add(this.chkDeltaNegative);
            this.groupBox1.Controls.Add(this.nmDeltaNegative);
            this.groupBox1.Controls.Add(this.chkDeltaBoth);
            this.groupBox1.Controls.Add(label1);
            this.groupBox1.Controls.Add(this.chkThresholdL);
            this.groupBox1.Controls.Add(this.chkThresholdH);
            this.groupBox1.Controls.Add(this.nmDeltaBoth);
            this.groupBox1.Controls.Add(this.nmThreshL);
            this.groupBox1.Controls.Add(this.nmThreshH);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            resources.ApplyResources(this.chkDeltaPositive, "chkDeltaPositive");
            this.chkDeltaPositive.Name = "chkDeltaPositive";
            this.chkDeltaPositive.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.nmDeltaPositive, "nmDeltaPositive");
            this.nmDeltaPositive.Name = "nmDeltaPositive";
            resources.ApplyResources(this.chkDeltaNegative, "chkDeltaNegative");
            this.chkDeltaNegative.Name = "chkDeltaNegative";
            this.chkDeltaNegative.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.nmDeltaNegative, "nmDeltaNegative");
            this.nmDeltaNegative.Name = "nmDeltaNegative";
            resources.ApplyResources(this.chkDeltaBoth, "chkDeltaBoth");
            this.chkDeltaBoth.Name = "chkDeltaBoth";
            this.chkDeltaBoth.UseVisualStyleBackColor = true;
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            resources.ApplyResources(this.chkThresholdL, "chkThresholdL");
            this.chkThresholdL.Name = "chkThresholdL";
            this.chkThresholdL.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.chkThresholdH, "chkThresholdH");
            this.chkThresholdH.Name = "chkThresholdH";
            this.chkThresholdH.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.nmDeltaBoth, "nmDeltaBoth");
            this.nmDeltaBoth.Name = "nmDeltaBoth";
            resources.ApplyResources(this.nmThreshL, "nmThreshL");
            this.nmThreshL.Name = "nmThreshL";
            resources.ApplyResources(this.nmThreshH, "nmThreshH");
            this.nmThreshH.Name = "nmThreshH";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            base.Controls.Add(splitContainer1);
            base.Name = "GenericAnalogIN";
            resources.ApplyResources(this, "$this");
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            splitContainer1.ResumeLayout(false);
            this.nmOffset.EndInit();
            this.nmPrescale.EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.nmDeltaPositive.EndInit();
            this.nmDeltaNegative.EndInit();
            this.nmDeltaBoth.EndInit();
            this.nmThreshL.EndInit();
            this.nmThreshH.EndInit();
            base.ResumeLayout(false);
        }

        public GenericAnalogIN()
        {
            this.InitializeComponent();
        }

        public void LoadSettings(ConfigurationData pConfData)
        {
            this.m_pObjectDictionary = pConfData;
            // Init this FB only if this is a valid configuration:
            if (this.m_pObjectDictionary._pUnit._pStrategy.GetMainIdxForIOtype(Profile_401.IO_TYPE.AIN) != 0)
            {
                // Create receives both this panel and pConfData, and the result is kept in a field
                // so ConfirmSettings can later call Save on it.
                this.m_pGen_AnalogIn = ILoadAndSave.Create(this, pConfData);
                m_pGen_AnalogIn.Load();
            }
        }

        public void ConfirmSettings()
        {
            if (this.m_pGen_AnalogIn != null)
                m_pGen_AnalogIn.Save();
        }
    }
}
