/*
 * Shared base for the generic analog input and output panels: it keeps a size mode per channel,
 * chosen in a Channel_Mode_Selector_Generic, and uses it to pick between the integer and float
 * variants of each configuration item. The constructor subscribes to the selector's
 * SizeModeChanged event, and the handler writes the chosen mode into m_aryCurrentSizeModes for the
 * selected channel. ChannelChanged and InitChannels push that channel's available and current
 * modes back into the selector. NumToConf and TriggerItemToConf both read _bIntegerOrFloat, so
 * their result depends on the mode stored for m_ucSelectedChannel at call time. The nested
 * GUIComponents class holds the two-way mapping between NumericItems and ConfigureItems.
 */
using System;
using norlatia.ModularConfigHandler;

namespace norlatia.GenericIO
{
    abstract class GenericAnalog : norlatia.GenericIO.UniversalAnalog
    {
        #region メンバ変数
        /// <summary>
        /// Kept alongside the channel selector handed to the base, so this class can read the
        /// chosen size mode and also refresh the offered modes when the channel changes.
        /// </summary>
        private Channel_Mode_Selector_Generic m_ctrlChannelSelector;
        #endregion
        #region メンバ関数
        #region メンバ関数(public)
        /// <summary>
        /// Maps a numeric control kind to the concrete item for the selected channel; for example,
        /// NumericItems.Prescale gives Prescale_Integer when _bIntegerOrFloat is true. It throws
        /// NotSupportedException for a non-16-bit channel and ArgumentException for kinds
        /// GUIComponents does not map.
        /// </summary>
        public override ConfigureItems NumToConf(NumericItems eKind)
        {
            return GUIComponents.ConvertToConfigureItems(eKind, this._bIntegerOrFloat);
        }
        #endregion
        #region メンバ関数(protected)
        /// <summary>
        /// このメソッドが使われている値はGeneric入力/出力のみ
        /// bool, int, float 即ち16bitのみ使われることを前提にプロシージャが書かれている
        /// 新たに32/64に対応する場合は見直し必須
        /// </summary>
        protected bool _bIntegerOrFloat 
        {
            get
            {
                // Reads the mode stored for the currently selected channel. True is returned only
                // for _16Bit; every other mode throws NotSupportedException, which propagates out
                // of NumToConf and TriggerItemToConf.
                UniversalAnalog.SizeMode eSize = this.m_aryCurrentSizeModes[this.m_ucSelectedChannel];
                if (eSize == UniversalAnalog.SizeMode._16Bit)
                {
                    return true;
                }
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Resolves a trigger check box kind to its integer or float item. Kinds outside the five
        /// listed return ConfigureItems.Unknown instead of throwing, though the size check can
        /// still throw for the listed ones.
        /// </summary>
        protected override ConfigureItems TriggerItemToConf(CheckBoxItems eItem)
        {
            switch (eItem)
            {
                case CheckBoxItems.Delta: return this._bIntegerOrFloat ? ConfigureItems.Delta_Integer_Both : ConfigureItems.Delta_Float_Both;
                case CheckBoxItems.ThresholdH: return this._bIntegerOrFloat ? ConfigureItems.ThresholdH_Integer : ConfigureItems.ThresholdH_Float;
                case CheckBoxItems.ThresholdL: return this._bIntegerOrFloat ? ConfigureItems.ThresholdL_Integer : ConfigureItems.ThresholdL_Float;
                case CheckBoxItems.DeltaNegative: return this._bIntegerOrFloat ? ConfigureItems.Delta_Integer_Negative : ConfigureItems.Delta_Float_Negative;
                case CheckBoxItems.DeltaPositive: return this._bIntegerOrFloat ? ConfigureItems.Delta_Integer_Positive : ConfigureItems.Delta_Float_Positive;
            }
            return ConfigureItems.Unknown;
        }
        /// <summary>
        /// Base handling runs first. The selector is then refilled with the available and current
        /// modes indexed by m_ucSelectedChannel, so the mode list shown matches the channel that is
        /// now selected.
        /// </summary>
        protected override void ChannelChanged(object sender, EventArgs e)
        {
            base.ChannelChanged(sender, e);
            this.m_ctrlChannelSelector.SetAvailableModes(this.m_aryAvailableSizeModes[this.m_ucSelectedChannel],
                                                         this.m_aryCurrentSizeModes[this.m_ucSelectedChannel]);
        }
        /// <summary>
        /// Records the user's choice for the selected channel only; other channels keep their own
        /// entries. Later NumToConf calls for this channel see the new mode.
        /// </summary>
        protected void SizeModeChanged(object sender, EventArgs e)
        {
            this.m_aryCurrentSizeModes[this.m_ucSelectedChannel] = this.m_ctrlChannelSelector.SelectedSizeMode;
        }
        /// <summary>
        /// After base initialisation, the selector is filled for the initially selected channel by
        /// the same call ChannelChanged uses.
        /// </summary>
        protected override void InitChannels()
        {
            base.InitChannels();
            this.m_ctrlChannelSelector.SetAvailableModes(this.m_aryAvailableSizeModes[this.m_ucSelectedChannel],
                                                         this.m_aryCurrentSizeModes[this.m_ucSelectedChannel]);
        }
        #endregion
        #endregion
        #region イベント
         #endregion
        #region クラス
        /// <summary>
        /// Generic入力/出力アナログで使う物理値の型を判定する
        /// enum NumericItemsの型によったりConfigureItemsの型によったりして混乱する
        /// </summary>
        private static class GUIComponents
        {
            /// <summary>
            /// config item値をNumericItemsに変換する。
            /// </summary>
            /// <param name="eItem">config item値</param>
            public static NumericItems ConvertToGUIComponentItem(ConfigureItems eItem)
            {
                // Collapses the integer and float variants into one NumericItems kind; for
                // example, Delta_Float_Negative and Delta_Integer_Negative both give
                // Delta_Negative. Items without a numeric box, such as Trigger or
                // FallBack_Mode_Analog, fall through to the ArgumentException.
                switch (eItem)
                {
                    case ConfigureItems.Prescale_Integer:
                    case ConfigureItems.Prescale_Float:
                        {
                        return NumericItems.Prescale;
                        }
                    case ConfigureItems.Scale_Integer:
                    case ConfigureItems.Scale_Float:
                        {
                        return NumericItems.Scale;
                        }
                    case ConfigureItems.Delta_Integer_Both:
                    case ConfigureItems.Delta_Float_Both:
                        {
                        return NumericItems.Delta;
                        }
                    case ConfigureItems.Delta_Integer_Negative:
                    case ConfigureItems.Delta_Float_Negative:
                        {
                        return NumericItems.Delta_Negative;
                        }
                    case ConfigureItems.Delta_Integer_Positive:
                    case ConfigureItems.Delta_Float_Positive:
                        {
                        return NumericItems.Delta_Positive;
                        }
                    case ConfigureItems.Offset_Integer_In:
                    case ConfigureItems.Offset_Float_In:
                        {
                        return NumericItems.Offset_In;
                        }
                    case ConfigureItems.Offset_Integer_Out:
                    case ConfigureItems.Offset_Float_Out:
                        {
                        return NumericItems.Offset_Out;
                        }
                    case ConfigureItems.ThresholdH_Integer:
                    case ConfigureItems.ThresholdH_Float:
                        {
                        return NumericItems.ThresholdH;
                        }
                    case ConfigureItems.ThresholdL_Integer:
                    case ConfigureItems.ThresholdL_Float:
                        {
                        return NumericItems.ThresholdL;
                        }
                    case ConfigureItems.FallBackValue_Float:
                    case ConfigureItems.FallBackValue_Integer:
                        {
                            return NumericItems.FallBackValue;
                        }
                }
                //渡す値がおかしい
                throw new ArgumentException();
            }
            /// <summary>
            /// NumericItemsをconfig item値に変換する。
            /// </summary>
            /// <param name="eItem">名前</param>
            /// <param name="bInteger">Integer⇔Floatを決定</param>
            public static ConfigureItems ConvertToConfigureItems(NumericItems eItem, bool bInteger)
            {
                // Inverse of the method above: bInteger picks the _Integer variant when true and
                // the _Float variant when false, so (ThresholdL, false) gives ThresholdL_Float.
                // Unlisted NumericItems values throw ArgumentException.
                switch (eItem)
                {
                    case NumericItems.Prescale:
                        {
                            return (bInteger) ? ConfigureItems.Prescale_Integer : ConfigureItems.Prescale_Float;
                        }
                    case NumericItems.Scale:
                        {
                            return (bInteger) ? ConfigureItems.Scale_Integer : ConfigureItems.Scale_Float;
                        }
                    case NumericItems.Delta:
                        {
                            return (bInteger) ? ConfigureItems.Delta_Integer_Both : ConfigureItems.Delta_Float_Both;
                        }
                    case NumericItems.Delta_Negative:
                        {
                            return (bInteger) ? ConfigureItems.Delta_Integer_Negative : ConfigureItems.Delta_Float_Negative;
                        }
                    case NumericItems.Delta_Positive:
                        {
                            return (bInteger) ? ConfigureItems.Delta_Integer_Positive : ConfigureItems.Delta_Float_Positive;
                        }
                    case NumericItems.Offset_In:
                        {
                            return (bInteger) ? ConfigureItems.Offset_Integer_In : ConfigureItems.Offset_Float_In;
                        }
                    case NumericItems.Offset_Out:
                        {
                            return (bInteger) ? ConfigureItems.Offset_Integer_Out : ConfigureItems.Offset_Float_Out;
                        }
                    case NumericItems.ThresholdH:
                        {
                            return (bInteger) ? ConfigureItems.ThresholdH_Integer : ConfigureItems.ThresholdH_Float;
                        }
                    case NumericItems.ThresholdL:
                        {
                            return (bInteger) ? ConfigureItems.ThresholdL_Integer : ConfigureItems.ThresholdL_Float;
                        }
                    case NumericItems.FallBackValue:
                        {
                            return (bInteger) ? ConfigureItems.FallBackValue_Integer : ConfigureItems.FallBackValue_Float;
                        }
                }
                //渡す値がおかしい
                throw new ArgumentException();
            }
        }
        #endregion
        #region 生成/消滅
        /// <summary>
        /// bIsInOrNot is forwarded unchanged; the derived classes pass true for input and false for
        /// output. The selector's inner _pChannelSelector becomes the base's channel selector, and
        /// the handler is attached here so size-mode changes are stored from construction on.
        /// </summary>
        public GenericAnalog(CatalogManager.ConfigurationData pObjects, Channel_Mode_Selector_Generic ctrlSelector, bool bIsInOrNot)
            : base(pObjects, ctrlSelector._pChannelSelector, bIsInOrNot)
        {
            this.m_ctrlChannelSelector = ctrlSelector;
            ctrlSelector.SizeModeChanged += new EventHandler(this.SizeModeChanged);
        }
        #endregion
        #region プロパティ
        #endregion
    }
}
