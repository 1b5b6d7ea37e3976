using System;

using System.Windows.Forms;
using System.IO;

namespace norlatia.CatalogManager
{
    public partial class InputBox : Form
    {
        private String strOldName;
        public TextBox m_Input;
        public InputBox()
        {
            InitializeComponent();
        }
        public InputBox(String oldName)
        {
            InitializeComponent();
            this.strOldName = oldName;
        }

        public String NewName
        {
            get
            {
                return this.m_Input.Text;
            }

        }

        /// <summary>
        /// Only an accepted name sets DialogResult to OK and closes the dialog; empty names, the old
        /// name in any letter case, and invalid file name characters keep it open (None).
        /// </summary>
        private void m_OK_Click(object sender, EventArgs e)
        {             
            // Written back so NewName returns the trimmed text.
            m_Input.Text = m_Input.Text.Trim();
            if (m_Input.Text.Length< 1)
            {
                this.DialogResult = DialogResult.None;
            }
            else if (String.Equals(strOldName, m_Input.Text, StringComparison.OrdinalIgnoreCase) )
            {
                this.DialogResult = DialogResult.None;
            }
            else if (m_Input.Text.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                this.DialogResult = DialogResult.None;
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }
        }
    
    }
}
