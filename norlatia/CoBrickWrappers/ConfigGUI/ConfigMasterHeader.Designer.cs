namespace norlatia.CoBrickWrappers.ConfigGUI
{
    partial class ConfigMasterHeader
    {
        /// <summary> 
        /// 清理所有正在使用的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label versionLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigMasterHeader));
            this.headerInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            versionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label nodeIDLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label baudrateLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label versionLabel1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label nodeIDLabel1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label baudrateLabel1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.headerInfoBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // versionLabel
            // 
            resources.ApplyResources(versionLabel, "versionLabel");
            versionLabel.Name = "versionLabel";
            // 
            // nodeIDLabel
            // 
            resources.ApplyResources(nodeIDLabel, "nodeIDLabel");
            nodeIDLabel.Name = "nodeIDLabel";
            // 
            // baudrateLabel
            // 
            resources.ApplyResources(baudrateLabel, "baudrateLabel");
            baudrateLabel.Name = "baudrateLabel";
            // 
            // versionLabel1
            // 
            resources.ApplyResources(versionLabel1, "versionLabel1");
            versionLabel1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.headerInfoBindingSource, "_uiVersion", true));
            versionLabel1.Name = "versionLabel1";
            // 
            // headerInfoBindingSource
            // 
            this.headerInfoBindingSource.DataSource = typeof(HeaderInfo);
            // 
            // nodeIDLabel1
            // 
            resources.ApplyResources(nodeIDLabel1, "nodeIDLabel1");
            nodeIDLabel1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.headerInfoBindingSource, "_usNodeID", true));
            nodeIDLabel1.Name = "nodeIDLabel1";
            // 
            // baudrateLabel1
            // 
            resources.ApplyResources(baudrateLabel1, "baudrateLabel1");
            baudrateLabel1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.headerInfoBindingSource, "_strBaudrate", true));
            baudrateLabel1.Name = "baudrateLabel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ConfigMasterHeader
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(baudrateLabel);
            this.Controls.Add(baudrateLabel1);
            this.Controls.Add(nodeIDLabel);
            this.Controls.Add(nodeIDLabel1);
            this.Controls.Add(versionLabel);
            this.Controls.Add(versionLabel1);
            this.Controls.Add(this.label1);
            this.Name = "ConfigMasterHeader";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.headerInfoBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource headerInfoBindingSource;
        private System.Windows.Forms.Label label1;
    }
}
