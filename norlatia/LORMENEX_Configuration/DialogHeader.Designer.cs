namespace norlatia.LORMENEX_Configuration
{
    partial class DialogHeader
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
        {
            this.splHeader = new System.Windows.Forms.SplitContainer();
            this.picModuleImage = new System.Windows.Forms.PictureBox();
            this.bstrProductNameLabel = new System.Windows.Forms.Label();
            this.bstrOrderCodeLabel = new System.Windows.Forms.Label();
            this.dwProductVersionLabel = new System.Windows.Forms.Label();
            this.lblPosition = new System.Windows.Forms.Label();
            this.lblPositionCap = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox1;
            System.Windows.Forms.Label lblRevCap;
            System.Windows.Forms.Label lblArticleCap;

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DialogHeader ) );
            groupBox1 = new System.Windows.Forms.GroupBox();
            lblRevCap = new System.Windows.Forms.Label();
            lblArticleCap = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            this.splHeader.Panel1.SuspendLayout();
            this.splHeader.Panel2.SuspendLayout();
            this.splHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picModuleImage)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources( groupBox1, "groupBox1" );
            groupBox1.Controls.Add(this.splHeader);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // splHeader
            // 
            resources.ApplyResources( this.splHeader, "splHeader" );
            this.splHeader.Name = "splHeader";
            // 
            // splHeader.Panel1
            // 
            this.splHeader.Panel1.Controls.Add(this.picModuleImage);
            // 
            // splHeader.Panel2
            // 
            this.splHeader.Panel2.Controls.Add(this.bstrProductNameLabel);
            this.splHeader.Panel2.Controls.Add(this.bstrOrderCodeLabel);
            this.splHeader.Panel2.Controls.Add(this.dwProductVersionLabel);
            this.splHeader.Panel2.Controls.Add(this.lblPosition);
            this.splHeader.Panel2.Controls.Add(lblRevCap);
            this.splHeader.Panel2.Controls.Add(this.lblPositionCap);
            this.splHeader.Panel2.Controls.Add(lblArticleCap);
            // 
            // picModuleImage
            // 
            resources.ApplyResources( this.picModuleImage, "picModuleImage" );
            this.picModuleImage.Name = "picModuleImage";
            this.picModuleImage.TabStop = false;
            // 
            // bstrProductNameLabel
            // 
            resources.ApplyResources( this.bstrProductNameLabel, "bstrProductNameLabel" );
            this.bstrProductNameLabel.Name = "bstrProductNameLabel";
            // 
            // bstrOrderCodeLabel
            // 
            resources.ApplyResources( this.bstrOrderCodeLabel, "bstrOrderCodeLabel" );
            this.bstrOrderCodeLabel.Name = "bstrOrderCodeLabel";
            // 
            // dwProductVersionLabel
            // 
            resources.ApplyResources( this.dwProductVersionLabel, "dwProductVersionLabel" );
            this.dwProductVersionLabel.Name = "dwProductVersionLabel";
            // 
            // lblPosition
            // 
            resources.ApplyResources( this.lblPosition, "lblPosition" );
            this.lblPosition.Name = "lblPosition";
            // 
            // lblRevCap
            // 
            resources.ApplyResources( lblRevCap, "dwProductRevisionLabel" );
            lblRevCap.Name = "dwProductRevisionLabel";
            // 
            // lblPositionCap
            // 
            resources.ApplyResources( this.lblPositionCap, "lblPositionCap" );
            this.lblPositionCap.Name = "lblPositionCap";
            // 
            // lblArticleCap
            // 
            resources.ApplyResources( lblArticleCap, "label5" );
            lblArticleCap.Name = "label5";
            // 
            // DialogHeader
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add( groupBox1 );
            this.Name = "DialogHeader";
            resources.ApplyResources( this, "$this" );
            groupBox1.ResumeLayout( false );
            this.splHeader.Panel1.ResumeLayout( false );
            this.splHeader.Panel2.ResumeLayout( false );
            this.splHeader.Panel2.PerformLayout();
            this.splHeader.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.picModuleImage)).EndInit();
            this.ResumeLayout( false );

        }

        #endregion
        private System.Windows.Forms.Label bstrOrderCodeLabel;
        private System.Windows.Forms.Label bstrProductNameLabel;
        private System.Windows.Forms.Label dwProductVersionLabel;
        private System.Windows.Forms.Label lblPosition;
        private System.Windows.Forms.PictureBox picModuleImage;
        private System.Windows.Forms.SplitContainer splHeader;
        private System.Windows.Forms.Label lblPositionCap;
    }
}
