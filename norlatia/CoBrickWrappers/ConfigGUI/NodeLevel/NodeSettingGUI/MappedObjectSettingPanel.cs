/*
 * Provides a WinForms panel for choosing how a mapped CAN object is presented: as bit, byte, word
 * or double word. The host sets _vwConfigTree and then _trTreeNode. The node's Tag is read as a
 * MappedObjectWrapper, the menu is rebuilt from the object's EDS byte length, the current
 * presentation and data type are shown, and the panel is enabled only for active objects. When the
 * user commits a choice, the new presentation is written to the object and its tree node is
 * rebuilt using the stored tree view, after confirmation if a variable is assigned.
 */
namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using norlatia.Misc;
    using norlatia.Exceptions;
    using norlatia.CoBrickWrappers.CoBrickNode;
    using norlatia.CoBrickWrappers.Misc;

    public class MappedObjectSettingPanel : System.Windows.Forms.UserControl, ISettingPanel
    {
        private System.Windows.Forms.ComboBox m_Presentation;
        private System.Windows.Forms.Label m_DataType;
        private System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MappedObjectSettingPanel));
            this.m_Presentation = new System.Windows.Forms.ComboBox();
            this.m_DataType = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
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
            // m_Presentation
            // 
            this.m_Presentation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_Presentation.FormattingEnabled = true;
            resources.ApplyResources(this.m_Presentation, "m_Presentation");
            this.m_Presentation.Name = "m_Presentation";
            // 
            // m_DataType
            // 
            this.m_DataType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_DataType, "m_DataType");
            this.m_DataType.Name = "m_DataType";
            // 
            // MappedObjectSettingPanel
            // 
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Controls.Add(this.m_DataType);
            this.Controls.Add(this.m_Presentation);
            this.Name = "MappedObjectSettingPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        protected override void Dispose(bool disposing)
        {
            if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
        }

        private MappedObjectWrapper m_Obj;

        private MappedObjectWrapper _pSelectedNode
        {
            set
            {
                m_Obj = value;
                InitMenu();
                UpdateData();

                // The controls are filled before being disabled, so inactive objects still show
                // their values but cannot be edited.
                Enabled = m_Obj._bIsActive;
            }
        }

        private void InitMenu()
        {
            m_Presentation.Items.Clear();

            ObjectPresentationMenu[] presentations = new ObjectPresentationMenu[]
            {
                new ObjectPresentationMenu( Resource.TERM_DATATYPE_BIT, ObjectPresentation.eBit ),
                new ObjectPresentationMenu( Resource.TERM_DATATYPE_BYTE, ObjectPresentation.eByte ),
                new ObjectPresentationMenu( Resource.TERM_DATATYPE_WORD, ObjectPresentation.eWord ),
                new ObjectPresentationMenu( Resource.TERM_DATATYPE_DWORD, ObjectPresentation.eDWord )
            };

            // Bit is always offered, and wider types are offered only if the EDS length holds
            // them. A length of 3 offers Bit, Byte and Word. A length of 0 offers Bit alone.
            m_Presentation.Items.Add( presentations[ 0 ] );
            if( m_Obj._sByteLengthFromEDS >= 1 ) m_Presentation.Items.Add( presentations[ 1 ] );
            if( m_Obj._sByteLengthFromEDS >= 2 ) m_Presentation.Items.Add( presentations[ 2 ] );
            if( m_Obj._sByteLengthFromEDS >= 4 ) m_Presentation.Items.Add( presentations[ 3 ] );
        }

        /// <summary>
        /// Pairs the display text with its presentation value. ToString supplies the text the combo
        /// box shows.
        /// </summary>
        public class ObjectPresentationMenu
        {
            public string m_Name;
            public ObjectPresentation m_Pres;

            public ObjectPresentationMenu( string pName, ObjectPresentation ePres )
            {
                m_Pres = ePres;
                m_Name = pName;
            }

            public override String ToString()
            {
                return m_Name;
            }

        }

        private void ValueChanged( object sender, EventArgs e )
        {
            ObjectPresentationMenu objPres = ( ObjectPresentationMenu ) m_Presentation.SelectedItem;

            // If the user declines, UpdateData puts the combo back on the presentation the object
            // still holds.
            if( m_Obj._bIsVarAssigned &&
                DialogResult.No == Utility.ShowQueryContinueMessage( this, Messages.ERMSG_MSG_REMOVE_TERMINAL_WITH_VAR ) )
            {
                UpdateData();
                return;
            }

            m_Obj._ePresentation = objPres.m_Pres;
            // Uses the tree view given through _vwConfigTree, so that must be set before the user
            // commits a change.
            m_Obj.InitTreeNode( m_vwConfigTree );
        }

        public MappedObjectSettingPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            EventHandler handler = new EventHandler( this.ValueChanged );
            // SelectionChangeCommitted fires only on user changes, not when UpdateData sets
            // SelectedItem, so refreshing the display does not re-enter ValueChanged.
            m_Presentation.SelectionChangeCommitted += handler;
        }

        private ConfigTreeView m_vwConfigTree = null;

        public ConfigTreeView _vwConfigTree
        {
            set
            {
                m_vwConfigTree = value;
            }
        }

        private TreeNode m_ObjTreeNode;

        public TreeNode _trTreeNode
        {
            set
            {
                m_ObjTreeNode = value;
                // The node's Tag must be a MappedObjectWrapper, or this cast throws
                // InvalidCastException.
                _pSelectedNode = ( MappedObjectWrapper ) m_ObjTreeNode.Tag;
            }
        }

        public void UpdateData()
        {
            // If the object's presentation is not in the filtered menu, nothing is selected and
            // the data-type label keeps its old text.
            foreach( ObjectPresentationMenu t in m_Presentation.Items )
                if( t.m_Pres == m_Obj._ePresentation )
                {
                    m_Presentation.SelectedItem = t;

                    m_DataType.Text = CANObjectWrapper.TranslateDataType( m_Obj._uiDataType );

                    return;
                }
        }
    }
}
