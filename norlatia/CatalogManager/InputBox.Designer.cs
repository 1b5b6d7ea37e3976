namespace norlatia.CatalogManager
{
    partial class InputBox
    {
        private System.ComponentModel.IContainer components = null;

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
            this.m_Input = new System.Windows.Forms.TextBox();
            System.Windows.Forms.Button m_OK;
            System.Windows.Forms.Button m_Cancel;
            System.Windows.Forms.Label label1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputBox));
            m_OK = new System.Windows.Forms.Button();
            m_Cancel = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_OK
            // 
            resources.ApplyResources(m_OK, "m_OK");
            m_OK.Name = "m_OK";
            m_OK.UseVisualStyleBackColor = true;
            m_OK.Click += new System.EventHandler(this.m_OK_Click);
            // 
            // m_Cancel
            // 
            m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(m_Cancel, "m_Cancel");
            m_Cancel.Name = "m_Cancel";
            m_Cancel.UseVisualStyleBackColor = true;
            // 
            // m_Input
            // 
            resources.ApplyResources(this.m_Input, "m_Input");
            this.m_Input.Name = "m_Input";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // InputBox
            // 
            this.AcceptButton = m_OK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = m_Cancel;
            this.Controls.Add(label1);
            this.Controls.Add(m_Cancel);
            this.Controls.Add(m_OK);
            this.Controls.Add(this.m_Input);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
