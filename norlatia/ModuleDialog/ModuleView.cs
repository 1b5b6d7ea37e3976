using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ModuleDialog
{
    /// <summary>
    /// Draws the coupler and its modules in a row, position 0 being the coupler. The user selects
    /// a block by clicking it, adds a module by dropping one from the module tree, moves a module
    /// by dragging it, removes the selected module with Delete and opens a block's configuration
    /// by double-clicking it. A structure change is only requested through
    /// _evtModuleStructureChanging; the owner checks it against the device and, if it accepts,
    /// applies it here through InsertModule, MoveModules or RemoveModule.
    /// </summary>
    public partial class ModuleView : UserControl
    {
        #region Nested types

        public class ModuleStructureEventArgs : EventArgs
        {
            public enum ModuleAction
            {
                Add,
                Move,
                Remove
            }

            private ModuleAction m_eAction;
            private ushort m_usModuleID;
            private ushort m_usOldPosition;
            private ushort m_usPosition;

            /// <summary>
            /// For Add and Move, usPosition is the block after which the module goes (0 = right
            /// after the coupler); for Remove it is the module's own position.
            /// </summary>
            internal ModuleStructureEventArgs(ModuleAction eAction, ushort usModuleID, ushort usOldPosition, ushort usPosition)
            {
                m_eAction = eAction;
                m_usModuleID = usModuleID;
                m_usOldPosition = usOldPosition;
                m_usPosition = usPosition;
            }

            public ModuleAction _eAction { get { return m_eAction; } }
            public ushort _usModuleID { get { return m_usModuleID; } }
            public ushort _usOldPosition { get { return m_usOldPosition; } }
            public ushort _usPosition { get { return m_usPosition; } }
        }

        public class ModuleConfigEventArgs : EventArgs
        {
            private ushort m_usPosition;
            private Image m_bmpBitmap;

            internal ModuleConfigEventArgs(ushort usPosition, Image bmpBitmap)
            {
                m_usPosition = usPosition;
                m_bmpBitmap = bmpBitmap;
            }

            public ushort _usPosition { get { return m_usPosition; } }
            public Image _bmpBitmap { get { return m_bmpBitmap; } }
        }

        /// <summary>
        /// Drag and drop payload of a module dragged from the module tree.
        /// </summary>
        public class ModuleIDAdd
        {
            private ushort m_usModuleID;

            public ModuleIDAdd(ushort usModuleID)
            {
                m_usModuleID = usModuleID;
            }

            internal ushort _usModuleID { get { return m_usModuleID; } }
        }

        /// <summary>
        /// Drag and drop payload of a module dragged inside the view.
        /// </summary>
        private class ModuleMove
        {
            internal ushort m_usFrom;

            internal ModuleMove(ushort usFrom)
            {
                m_usFrom = usFrom;
            }
        }

        private class Block
        {
            internal string m_strName;
            internal Image m_bmpImage;

            internal Block(string strName, Image bmpImage)
            {
                m_strName = strName;
                m_bmpImage = bmpImage;
            }
        }

        public delegate void ModuleConfigEvent(object sender, ModuleConfigEventArgs e);
        public delegate void ModuleStructureChangingEvent(object sender, ModuleStructureEventArgs e);

        #endregion

        private const int MARGIN = 4;
        private const int GAP = 2;
        private const int IMAGE_HEIGHT = 150;
        private const int CAPTION_HEIGHT = 32;
        private const int MIN_WIDTH = 72;

        /// <summary>
        /// Index = position: [0] is the coupler, [n] the n-th module.
        /// </summary>
        private List<Block> m_lstBlocks = new List<Block>();
        private CustomImageProvider m_pImageProvider;
        private Image m_bmpIcon;
        private ushort m_usSelectedPos = 0;
        /// <summary>Position of a module pressed with the left button, -1 when none.</summary>
        private int m_iDragFrom = -1;
        private Point m_ptDragStart;
        /// <summary>Block after which a dragged module would be dropped, -1 when none.</summary>
        private int m_iDropAfter = -1;

        public event ModuleConfigEvent _evtModuleConfig;
        public event ModuleStructureChangingEvent _evtModuleStructureChanging;
        public event EventHandler _evtSelectionChanged;

        public ModuleView()
        {
            InitializeComponent();
            SetStyle(ControlStyles.Selectable, true);
            m_lstBlocks.Add(new Block(string.Empty, null));
        }

        public ushort _usSelectedPos
        {
            get { return m_usSelectedPos; }
        }

        #region Structure

        /// <summary>
        /// Starts a new structure with only the coupler. The catalog icon is drawn on the coupler
        /// unless the LORMENEX pictures, which show the coupler itself, are used.
        /// </summary>
        public void SetBase(string strCatalogKey, Image bmpIcon, CustomImageProvider pImageProvider, bool bLORMENEX)
        {
            m_pImageProvider = pImageProvider;
            m_bmpIcon = bLORMENEX ? null : bmpIcon;
            m_lstBlocks.Clear();
            m_lstBlocks.Add(new Block(strCatalogKey, pImageProvider.GetModuleImage(0)));
            UpdateLayout();
            SelectBlock(0);
        }

        public void AddModule(ushort usModuleID, string strName)
        {
            m_lstBlocks.Add(CreateModule(usModuleID, strName));
            UpdateLayout();
        }

        /// <summary>
        /// Puts the module right after the block usAfter and selects it.
        /// </summary>
        public void InsertModule(ushort usModuleID, string strName, ushort usAfter)
        {
            m_lstBlocks.Insert(usAfter + 1, CreateModule(usModuleID, strName));
            UpdateLayout();
            SelectBlock(usAfter + 1);
        }

        /// <summary>
        /// Moves the module at usFrom so that it ends at usTo, and selects it there.
        /// </summary>
        public void MoveModules(ushort usFrom, ushort usTo)
        {
            Block pBlock = m_lstBlocks[usFrom];
            m_lstBlocks.RemoveAt(usFrom);
            m_lstBlocks.Insert(usTo, pBlock);
            UpdateLayout();
            SelectBlock(usTo);
        }

        /// <summary>
        /// Removes the module; the selection stays at the same position, or the last block if the
        /// last module was removed.
        /// </summary>
        public void RemoveModule(ushort usPosition)
        {
            m_lstBlocks.RemoveAt(usPosition);
            UpdateLayout();
            SelectBlock(Math.Min(m_usSelectedPos, m_lstBlocks.Count - 1));
        }

        private Block CreateModule(ushort usModuleID, string strName)
        {
            return new Block(strName, m_pImageProvider.GetModuleImage(usModuleID));
        }

        /// <summary>
        /// Selects a block and tells the owner, which updates its buttons from the selection.
        /// </summary>
        private void SelectBlock(int iPosition)
        {
            m_usSelectedPos = (ushort)iPosition;
            Invalidate();
            if (_evtSelectionChanged != null)
                _evtSelectionChanged(this, EventArgs.Empty);
        }

        private void RaiseStructureChanging(ModuleStructureEventArgs.ModuleAction eAction, ushort usModuleID, ushort usOldPosition, ushort usPosition)
        {
            if (_evtModuleStructureChanging != null)
                _evtModuleStructureChanging(this, new ModuleStructureEventArgs(eAction, usModuleID, usOldPosition, usPosition));
        }

        #endregion

        #region Layout and drawing

        /// <summary>
        /// Width of the picture drawn IMAGE_HEIGHT high with its proportions kept.
        /// </summary>
        private int ImageWidth(Block pBlock)
        {
            if (pBlock.m_bmpImage == null || pBlock.m_bmpImage.Height == 0)
                return MIN_WIDTH;
            return pBlock.m_bmpImage.Width * IMAGE_HEIGHT / pBlock.m_bmpImage.Height;
        }

        /// <summary>
        /// Narrow pictures get a wider block, so that the caption stays readable.
        /// </summary>
        private int BlockWidth(Block pBlock)
        {
            return Math.Max(MIN_WIDTH, ImageWidth(pBlock));
        }

        /// <summary>
        /// Client rectangle of the block at iPosition, image and caption together.
        /// </summary>
        private Rectangle BlockBounds(int iPosition)
        {
            int x = MARGIN + AutoScrollPosition.X;
            for (int i = 0; i < iPosition; i++)
            {
                x += BlockWidth(m_lstBlocks[i]) + GAP;
            }
            return new Rectangle(x, MARGIN + AutoScrollPosition.Y, BlockWidth(m_lstBlocks[iPosition]), IMAGE_HEIGHT + CAPTION_HEIGHT);
        }

        private void UpdateLayout()
        {
            int iWidth = MARGIN;
            foreach (Block pBlock in m_lstBlocks)
            {
                iWidth += BlockWidth(pBlock) + GAP;
            }
            AutoScrollMinSize = new Size(iWidth + MARGIN, IMAGE_HEIGHT + CAPTION_HEIGHT + 2 * MARGIN);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            for (int i = 0; i < m_lstBlocks.Count; i++)
            {
                Block pBlock = m_lstBlocks[i];
                Rectangle rcBlock = BlockBounds(i);
                int iImageWidth = ImageWidth(pBlock);
                Rectangle rcImage = new Rectangle(rcBlock.X + (rcBlock.Width - iImageWidth) / 2, rcBlock.Y, iImageWidth, IMAGE_HEIGHT);
                Rectangle rcCaption = new Rectangle(rcBlock.X, rcBlock.Y + IMAGE_HEIGHT, rcBlock.Width, CAPTION_HEIGHT);

                if (pBlock.m_bmpImage != null)
                    e.Graphics.DrawImage(pBlock.m_bmpImage, rcImage);
                else
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, rcImage.X, rcImage.Y, rcImage.Width - 1, rcImage.Height - 1);

                if (i == 0 && m_bmpIcon != null)
                    e.Graphics.DrawImage(m_bmpIcon, rcImage.X + 2, rcImage.Y + 2, Math.Min(32, rcImage.Width - 4), Math.Min(32, rcImage.Width - 4));

                // Modules carry their position, the number the device's messages refer to.
                string strCaption = (i == 0) ? pBlock.m_strName : string.Format("{0}: {1}", i, pBlock.m_strName);
                TextRenderer.DrawText(e.Graphics, strCaption, Font, rcCaption, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);

                if (i == m_usSelectedPos)
                {
                    using (Pen pPen = new Pen(SystemColors.Highlight, 2))
                    {
                        e.Graphics.DrawRectangle(pPen, rcBlock.X + 1, rcBlock.Y + 1, rcBlock.Width - 2, rcBlock.Height - 2);
                    }
                }
            }

            if (m_iDropAfter >= 0)
            {
                Rectangle rcAfter = BlockBounds(m_iDropAfter);
                using (Pen pPen = new Pen(SystemColors.HotTrack, 3))
                {
                    int x = rcAfter.Right + GAP / 2;
                    e.Graphics.DrawLine(pPen, x, rcAfter.Top, x, rcAfter.Bottom);
                }
            }
        }

        #endregion

        #region Mouse and keyboard

        /// <summary>
        /// Position of the block under the point, -1 when there is none.
        /// </summary>
        private int HitBlock(Point ptClient)
        {
            for (int i = 0; i < m_lstBlocks.Count; i++)
            {
                if (BlockBounds(i).Contains(ptClient))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Block after which a module dropped at the point goes: the left half of a module means
        /// before it, the right half after it; left of everything is after the coupler, right of
        /// everything after the last module.
        /// </summary>
        private int DropAfter(Point ptClient)
        {
            for (int i = 0; i < m_lstBlocks.Count; i++)
            {
                Rectangle rcBlock = BlockBounds(i);
                if (ptClient.X < rcBlock.Right + GAP)
                {
                    return (i > 0 && ptClient.X < rcBlock.Left + rcBlock.Width / 2) ? i - 1 : i;
                }
            }
            return m_lstBlocks.Count - 1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button != MouseButtons.Left)
                return;

            int iPosition = HitBlock(e.Location);
            if (iPosition >= 0)
            {
                if (iPosition != m_usSelectedPos)
                    SelectBlock(iPosition);
                m_iDragFrom = (iPosition > 0) ? iPosition : -1;
                m_ptDragStart = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_iDragFrom > 0 && e.Button == MouseButtons.Left &&
                (Math.Abs(e.X - m_ptDragStart.X) > SystemInformation.DragSize.Width / 2 ||
                 Math.Abs(e.Y - m_ptDragStart.Y) > SystemInformation.DragSize.Height / 2))
            {
                ushort usFrom = (ushort)m_iDragFrom;
                m_iDragFrom = -1;
                DoDragDrop(new ModuleMove(usFrom), DragDropEffects.Move);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_iDragFrom = -1;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int iPosition = HitBlock(e.Location);
            if (iPosition >= 0 && _evtModuleConfig != null)
            {
                _evtModuleConfig(this, new ModuleConfigEventArgs((ushort)iPosition, m_lstBlocks[iPosition].m_bmpImage));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // The coupler cannot be removed.
            if (e.KeyCode == Keys.Delete && m_usSelectedPos != 0)
            {
                RaiseStructureChanging(ModuleStructureEventArgs.ModuleAction.Remove, 0, m_usSelectedPos, m_usSelectedPos);
                e.Handled = true;
            }
        }

        #endregion

        #region Drag and drop

        private DragDropEffects DropEffect(IDataObject pData)
        {
            if (pData.GetDataPresent(typeof(ModuleIDAdd)))
                return DragDropEffects.Copy;
            if (pData.GetDataPresent(typeof(ModuleMove)))
                return DragDropEffects.Move;
            return DragDropEffects.None;
        }

        private void ShowDropMark(int iAfter)
        {
            if (iAfter != m_iDropAfter)
            {
                m_iDropAfter = iAfter;
                Invalidate();
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effect = DropEffect(e.Data);
            ShowDropMark(e.Effect == DragDropEffects.None ? -1 : DropAfter(PointToClient(new Point(e.X, e.Y))));
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            ShowDropMark(-1);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            ShowDropMark(-1);
            ushort usAfter = (ushort)DropAfter(PointToClient(new Point(e.X, e.Y)));

            if (e.Data.GetDataPresent(typeof(ModuleIDAdd)))
            {
                ModuleIDAdd pAdd = (ModuleIDAdd)e.Data.GetData(typeof(ModuleIDAdd));
                RaiseStructureChanging(ModuleStructureEventArgs.ModuleAction.Add, pAdd._usModuleID, 0, usAfter);
            }
            else if (e.Data.GetDataPresent(typeof(ModuleMove)))
            {
                ushort usFrom = ((ModuleMove)e.Data.GetData(typeof(ModuleMove))).m_usFrom;
                // Dropping a module next to itself leaves the order as it is.
                if (usAfter != usFrom && usAfter != usFrom - 1)
                {
                    RaiseStructureChanging(ModuleStructureEventArgs.ModuleAction.Move, 0, usFrom, usAfter);
                }
            }
        }

        #endregion
    }
}
