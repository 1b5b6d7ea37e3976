/*
 * Configures a two-channel counter whose channels can each be 16-bit or 32-bit, using the
 * per-channel IO point lists in the unit's IO dictionary. Index 0x2300 holds a channel's 16-bit
 * points and 0x2350 its 32-bit points, and the points under m_aryMapIdxCommon go with whichever
 * size is selected. EnumerateIOPointsBeforeConfig reads the enabled points into m_ary16bit and the
 * channel check boxes. EnumerateIOPointsAfterConfig writes the check state back onto the points.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using norlatia.ModularConfigHandler;
using norlatia.Misc;
using norlatia.CatalogManager;

namespace norlatia.LORMENEX_Configuration
{
    class FastCounter : GenericCounter
    {
        #region CTOR

        public FastCounter( ConfigurationData pObjects, SizeSelector pSelector, ChannelSelector lsbChannel )
            : base( pObjects, pSelector, lsbChannel )
        {
            // These indices are put ahead of the size-specific index when all of a channel's
            // points are wanted, both in GetIOPointsOfChannel and when points are enabled after
            // configuration.
            m_aryMapIdxCommon = new ushort[]{ 0x2301, 0x2302 };
            // GenericCounter.SaveToObjectDictionary picks one of these two lists for each channel
            // by its size and resets every index in it at subindex channel+1.
            m_aryResetIdxList16 = new ushort[]{ 0x2355, 0x2354 };
            m_aryResetIdxList32 = new ushort[]{ 0x2305, 0x2304 };
        }

        #endregion

        #region PUBLIC

        /// <summary>
        /// Only Preset and Delta are accepted, and any other kind throws ArgumentException. In the
        /// base class, Preset also gets the zero-value warning.
        /// </summary>
        public override void SetNumericControl( NumericUpDown numUpDown, NumericItems eItemKind )
        {
            switch( eItemKind )
            {
                case NumericItems.Preset:
                case NumericItems.Delta:
                    base.SetNumericControl( numUpDown, eItemKind );
                    break;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Only Overflow, ValueChange and Delta are accepted, and any other kind throws
        /// ArgumentException.
        /// </summary>
        public override void SetCheckBox( CheckBox chkCheckBox, CheckBoxItems eItemKind )
        {
            switch( eItemKind )
            {
                case CheckBoxItems.Overflow:
                case CheckBoxItems.ValueChange:
                case CheckBoxItems.Delta:
                    base.SetCheckBox( chkCheckBox, eItemKind );
                    break;
                default:
                    throw new ArgumentException();
            }
        }
        #endregion

        #region ABSTRACT

        /// <summary>
        /// Each key is added once, so calling this again on the same dictionary would make Add
        /// throw.
        /// </summary>
        protected override void InitConfigurationItems()
        {
            m_dicConfigItems.Add( ConfigureItems.Trigger, 0x2306 );
            m_dicConfigItems.Add( ConfigureItems.Fallback, 0x2307 );
            m_dicConfigItems.Add( ConfigureItems.CounterMode, 0x2303 );
            m_dicConfigItems.Add( ConfigureItems.Delta16, 0x2305 );
            m_dicConfigItems.Add( ConfigureItems.Preset16, 0x2304 );
            m_dicConfigItems.Add( ConfigureItems.Delta32, 0x2355 );
            m_dicConfigItems.Add( ConfigureItems.Preset32, 0x2354 );
        }

        protected override void EnumerateIOPointsBeforeConfig()
        {
            Dictionary<ushort, List<IOPoint>> dicIO = m_pObjectDictionary._pUnit._dicIO_Points;
            // The loop is fixed at channels 0 and 1, so every list it reads must have at least two
            // entries.
            for( byte ucChannelNo = 0; ucChannelNo < 2; ucChannelNo++ )
            {
                // 32bitでの登録があれば16bit=falseとする
                if( dicIO[0x2350][ucChannelNo]._bEnabled )
                {
                    m_ary16bit[ucChannelNo] = false;
                }
                    // 16bitでの登録があれば16bit=trueとする
                else if( dicIO[0x2300][ucChannelNo]._bEnabled )
                {
                    m_ary16bit[ucChannelNo] = true;
                }
                // A channel is checked if a point of either size is enabled for it.
                if( dicIO[0x2350][ucChannelNo]._bEnabled || dicIO[0x2300][ucChannelNo]._bEnabled )
                {
                    m_lbxChannelComboBox.SetItemCheckState( ucChannelNo, System.Windows.Forms.CheckState.Checked );
                }
                else
                {
                    m_lbxChannelComboBox.SetItemCheckState( ucChannelNo, System.Windows.Forms.CheckState.Unchecked );
                }
            }
        }

        /// <summary>
        /// Example: channel 1 set to 16-bit with bAll true gives indices [0x2301, 0x2302, 0x2300]
        /// and returns the channel-1 point of each, three in all. With bAll false it returns only
        /// the point under 0x2300.
        /// </summary>
        protected List<IOPoint> GetIOPointsOfChannelOfSize( bool bAll )
        {
            Dictionary<ushort, List<IOPoint>> dicIO = m_pObjectDictionary._pUnit._dicIO_Points;
            // 選択中のチャンネルとサイズによって対象となる変従情報を決定する
            byte ucChannelNo = m_ucSelectedChannel;
            ushort u = ( ushort )( m_ary16bit[ucChannelNo] ? 0x2300u : 0x2350u );
            List<ushort> lu;
            if( bAll )
            {
                lu = new List<ushort>( m_aryMapIdxCommon );
            }
            else
            {
                lu = new List<ushort>();
            }
            lu.Add( u );
            List<IOPoint> lstIO = new List<IOPoint>();
            foreach( ushort idx in lu )
            {
                List<IOPoint> lst = dicIO[idx];
                IOPoint io = lst[ucChannelNo];
                lstIO.Add( io );
            }
            return lstIO;
        }

        /// <summary>
        /// GenericCounter.SizeChanging uses this to check the size-specific point alone for
        /// assigned variables.
        /// </summary>
        protected override List<IOPoint> GetIOPointsOfChannelOfSize()
        {
            return GetIOPointsOfChannelOfSize( false );
        }

        /// <summary>
        /// This includes the common points as well as the size-specific one.
        /// </summary>
        protected override List<IOPoint> GetIOPointsOfChannel()
        {
            return GetIOPointsOfChannelOfSize( true );
        }

        protected override void EnumerateIOPointsAfterConfig()
        {
            Dictionary<ushort, List<IOPoint>> dicIO = m_pObjectDictionary._pUnit._dicIO_Points;
            for( byte ucChannelNo = 0; ucChannelNo < 2; ucChannelNo++ )
            {
                // 選択されているサイズの変従をチャンネルのチェック状態に合わせて設定
                ushort usSelectedSizeIndex = ( ushort )( m_ary16bit[ucChannelNo] ? 0x2300u : 0x2350u );
                // This is the opposite index from the selected size, e.g. 0x2350 when the channel
                // is 16-bit.
                ushort usOtherSizeIndex = ( ushort )( !m_ary16bit[ucChannelNo] ? 0x2300u : 0x2350u );
                List<ushort> l = new List<ushort>( m_aryMapIdxCommon );
                l.Add( usSelectedSizeIndex );
                foreach( ushort idx in l )
                {
                    List<IOPoint> lst = dicIO[idx];
                    IOPoint io = lst[ucChannelNo];
                    // The type is looked up by _usMain even for points being disabled, so each
                    // _usMain must be a key in the vendor table.
                    io._bEnabled = m_lbxChannelComboBox.GetItemCheckState( ucChannelNo ) == System.Windows.Forms.CheckState.Checked;
                    io._eIO_TYPE = VendorIOPointTable._pInstance._dicTable[io._usMain];
                }
                // 無効になったチャンネル、またはサイズが変更されたチャンネルのもう一方のサイズの変従情報を無効に設定
                if( m_lbxChannelComboBox.GetItemCheckState( ucChannelNo ) == System.Windows.Forms.CheckState.Unchecked || m_arySizeEverChanged[ucChannelNo] )
                {
                    // The other size is cleared only when the channel is unchecked or its size has
                    // been changed. A checked channel whose size was never changed keeps its
                    // other-size point as it was.
                    List<IOPoint> lst = dicIO[usOtherSizeIndex];
                    IOPoint io = lst[ucChannelNo];
                    io._bEnabled = false;
                    io._eIO_TYPE = Profile_401.IO_TYPE.Other;
                }
            }
        }

        #endregion
    }
}
