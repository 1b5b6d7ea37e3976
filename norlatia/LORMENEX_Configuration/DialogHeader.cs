/*
 * Shows a modular unit's name, order code, position, revision and image in a header whose layout
 * is built by InitializeComponent; callers fill it with SetModuleHeaderData.
 */
using System.Drawing;
using System.Windows.Forms;
using norlatia.CatalogManager;
using norlatia.Misc;

namespace norlatia.LORMENEX_Configuration
{
    public partial class DialogHeader : UserControl
    {
        public DialogHeader()
        {
            InitializeComponent();
        }

        public void SetModuleHeaderData (Image pBitmap, IModularUnit pUnit)
        {
        	// An empty name or order code shows the unspecified placeholder instead of a blank
        	// label.
        	bstrProductNameLabel.Text = pUnit._strName.Length == 0 ? StringTbl.Header_Unspecified : pUnit._strName;
            bstrOrderCodeLabel.Text = pUnit._strOrderCode.Length == 0 ? StringTbl.Header_Unspecified : pUnit._strOrderCode;
            // A position of zero hides both the position caption and its value.
            if (pUnit._iPosition == 0)
            {
                lblPositionCap.Visible = lblPosition.Visible = false;
            }
            else
            {
                lblPosition.Text = pUnit._iPosition.ToString();
            }
            dwProductVersionLabel.Text = pUnit._strRevision;
        	picModuleImage.Image = pBitmap;
        }
        
        public void ShowHeaderIcon (bool bShowHeaderIcon)
        {
            // Collapsing Panel1 hides the picture pane, so the labels in Panel2 take the whole
            // width.
            this.splHeader.Panel1Collapsed = !bShowHeaderIcon;
        }
    }
}
