/*
 * Base for counter settings that add a 16-bit/32-bit size choice per channel on top of
 * LORMENEXGenericSettings. m_ary16bit holds each channel's size and is kept in step with the
 * shared SizeSelector. SizeChanging can cancel a switch and saves the control values, SizeChanged
 * records the new size and reloads, and LoadValues pushes the selected channel's size back to the
 * selector. On save, it resets the objects in the reset list for each channel's size. Subclasses
 * fill the index arrays and supply the size-specific IO points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using norlatia.ModularConfigHandler;
using norlatia.Misc;
using norlatia.CatalogManager;

namespace norlatia.LORMENEX_Configuration
{
    /// <summary>
    /// いまいちUI部分が中途半端に汎化しわかりにくい。キーワードは「サイズ」
    /// </summary>
    abstract class GenericCounter : LORMENEXGenericSettings
    {
        #region CTOR

        /// <summary>
        /// The per-channel arrays have two entries, so channel numbers must be 0 or 1.
        /// </summary>
        public GenericCounter( ConfigurationData pObjects, SizeSelector pSelector, ChannelSelector lsbChannel )
            : base( pObjects, lsbChannel )
        {
            m_pSizeSelector = pSelector;
            m_pSizeSelector._evtSelectedIndexChanged += new EventHandler( SizeChanged );
            m_pSizeSelector._evtSelectedIndexChanging += new CancelEventHandler( SizeChanging );
            m_arySizeChangeEverConfirmed = new bool[2];
            m_arySizeEverChanged = new bool[2];
        }

        #endregion

        #region PROTECTED EVENT HANDLER

        /// <summary>ユーザーのサイズ変更操作を選択チャンネルに伝達する</summary>
        protected virtual void SizeChanged( object sender, EventArgs e )
        {
            // The flag is set before the size is stored, so EnumerateIOPointsAfterConfig later
            // disables the other size's point for this channel.
            m_arySizeEverChanged[m_ucSelectedChannel] = true;
            m_ary16bit[m_ucSelectedChannel] = m_pSizeSelector._bIs16bit;
            LoadValues();
        }

        /// <summary>サイズ変更時処理</summary>
        private void SizeChanging( object sender, CancelEventArgs e )
        {
            // If a variable is assigned to a point, the user is asked at most once per channel,
            // and not at all when the channel's variables were already erased. Answering No
            // cancels the change and skips saving.
            List<IOPoint> lstIO = GetIOPointsOfChannelOfSize();

            foreach( IOPoint ioTemp in lstIO )
            {
                if( ioTemp._bIsVarAssigned && !m_arySizeChangeEverConfirmed[m_ucSelectedChannel] &&
                    !m_lbxChannelComboBox._aryVarErased[m_ucSelectedChannel] )
                {
                    if( DialogResult.Yes == Utility.ShowQueryContinueMessage( ( Control )sender, Messages.ERMSG_MSG_REMOVE_TERMINAL_WITH_VAR ) )
                    {
                        // Once the change is confirmed, later points in this loop and later size
                        // changes on this channel do not ask again.
                        m_arySizeChangeEverConfirmed[m_ucSelectedChannel] = true;
                    }
                    else
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            // This line is reached only when no prompt was refused, so a cancelled change saves
            // nothing.
            SaveValuesFromControl();
        }

        /// <summary>フィールドの値が0だったら注意する</summary>
        protected void WarningZeroValue( object sender, EventArgs e )
        {
            NumericUpDown updown = ( NumericUpDown )sender;
            // The warning appears every time the value changes to zero, including changes made in
            // code.
            if( updown.Value == 0 )
            {
                Utility.ShowWarningMessage( updown, ModuleGUI.WARN_ZERO );
            }
        }

        #endregion

        #region PROTECTED METHOD

        /// <summary>CONFIGURATION DATA IN/OUT</summary>
        protected override void LoadValues()
        {
            // チャンネルごとのサイズを同期
            m_pSizeSelector._bIs16bit = m_ary16bit[m_ucSelectedChannel];

            // The selector is set before the base load runs, so it shows the selected channel's
            // own size.
            base.LoadValues();
        }

        /// <summary>保存する時に16bit-32bitでのハードウェアの挙動の違いを吸収する</summary>
        protected override void SaveToObjectDictionary()
        {
            // Resets run after the base save. Example: channel 0 in 16-bit calls ResetObject for
            // each index in m_aryResetIdxList16 with subindex 1.
            base.SaveToObjectDictionary();
            for( byte ucChannelNo = 0; ucChannelNo < 2; ucChannelNo++ )
            {
                ushort[] aryReset = m_ary16bit[ucChannelNo] ? m_aryResetIdxList16 : m_aryResetIdxList32;
                foreach( ushort du in aryReset )
                {
                    m_pObjectDictionary.ResetObject( du, ( byte )( ucChannelNo + 1 ) );
                }
            }
        }

        public override ConfigureItems NumToConf( NumericItems eKind )
        {
            // The mapping is left to the selector, so the result depends on its current size.
            return m_pSizeSelector.NumToConf( eKind );
        }

        /// <summary>機能ごとに適した初期化</summary>
        public override void SetNumericControl( NumericUpDown numUpDown, NumericItems eItemKind )
        {
            switch( eItemKind )
            {
                case NumericItems.Preset:
                {
                    // The handler is added on every call, so configuring the same control twice
                    // would show the warning twice.
                    numUpDown.ValueChanged += new EventHandler( WarningZeroValue );
                    break;
                }
                default:
                {
                    break;
                }
            }
            base.SetNumericControl( numUpDown, eItemKind );
        }

        #endregion

        #region MEMBER

        /// <summary>
        /// Indexed by channel number, where true means 16-bit and false means 32-bit.
        /// </summary>
        protected bool[] m_ary16bit = new bool[2];
        protected ushort[] m_aryMapIdxCommon;
        protected ushort[] m_aryResetIdxList16, m_aryResetIdxList32;
        private SizeSelector m_pSizeSelector;
        /// <summary>
        /// Only SizeChanging reads and sets this, to avoid asking a channel twice.
        /// </summary>
        private bool[] m_arySizeChangeEverConfirmed;
        /// <summary>
        /// SizeChanged sets this, and the subclass reads it when disabling the other size's points.
        /// </summary>
        protected bool[] m_arySizeEverChanged;

        #endregion

        #region Abstract

        /// <summary>
        /// Implementations return only the size-specific points of m_ucSelectedChannel.
        /// </summary>
        protected abstract List<IOPoint> GetIOPointsOfChannelOfSize();

        #endregion
    }
}
