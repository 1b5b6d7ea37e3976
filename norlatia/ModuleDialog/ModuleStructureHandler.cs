/*
 * Wraps one ModularDevice and turns module insert, move and delete requests into Code values. The
 * constructor picks a module configurator once, from the device's catalog key. InsertModule passes
 * three gates in order: the device's own insert check, the configurator's limit check, then the
 * device insert itself. MoveModules and DeleteModule run an optional device check, then the
 * operation, and report a COMException as CoBrickError. The remaining methods look up module
 * names, the image folder name and the device icon.
 */
using System.Collections.Generic;

using norlatia;
using norlatia.CatalogManager;

using norlatia.LORMENEX_Configuration;
using norlatia.CoBrickWrappers.CoBrickNode;

using System.Drawing;

namespace ModuleDialog
{
	/// <summary>
    /// モジュールの増設・変更・削除に関する処理
	/// マスタノードに対してモジュールの増設・変更・削除の依頼をする
    /// モジュールに関する処理
    /// 
    /// 前提としてマスタノードが存在し、
    /// モジュールがマスタノードに追加指定されていること
	/// </summary>
	public class ModuleStructureHandler
	{
        /// <summary>
        /// コンフィギュレーション
        /// </summary>
        private ModularDevice m_pCurrentDevice;

        /// <summary>
        /// モジュールのコンフィグレータ
        /// </summary>
        private ModuleConfigDll m_pModuleConfiguration;

        /// <summary>
        /// コンフィギュレーション
        /// </summary>
        public ModularDevice _pCurrentDevice
        {
            get
            {
                return m_pCurrentDevice;
            }
        }

        /// <summary>
        /// サポートされているモジュールのリスト
        /// </summary>
        public Dictionary<ushort, Module> _dicSupportedModules
        {
            get
            {
                return m_pCurrentDevice._dicSupportedModules;
            }
        }

        /// <summary>
        /// 接続されているモジュールのリスト
        /// </summary>
        public List<ushort> _lstConnectedModules
        {
            get
            {
                return m_pCurrentDevice._lstConnectedModules;
            }
        }

        /// <summary>
        /// カタログキー
        /// </summary>
        public string _strCatalogKey
        {
            get
            {
                // The configurator is chosen from this key once, in the constructor.
                return m_pCurrentDevice.bstrDeviceCatalogKey;
            }
        }

        /// <summary>
        /// モジュールのコンフィグレータを作成する
        /// </summary>
        /// <param name="strCatalogKey"></param>
        /// <returns></returns>
        private ModuleConfigDll CreateModuleConfigurator(string strCatalogKey)
        {
            ModuleConfigDll pModuleConfiguration;

            // Only the catalog key "PFHTB_001E" gets LORMENEX_Config; every other key falls to
            // Gen_Config, and a null key does too, because a switch on a null string takes the
            // default branch.
            switch (strCatalogKey)
            {
                case "PFHTB_001E":    pModuleConfiguration = new LORMENEX_Config(); break;
                default: 
                    pModuleConfiguration = new Gen_Config(); break;
            }
            return pModuleConfiguration;
        }

        /// <summary>
        /// 指定したデバイスに対する処理オブジェクトを生成する
        /// </summary>
        /// <param name="pDevice">デバイス</param>
        public ModuleStructureHandler(norlatia.CatalogManager.ModularDevice pDevice)
        {
                // A null device throws NullReferenceException on the next line, when its catalog
                // key is read.
                m_pCurrentDevice = pDevice;
                //モジュールのコンフィグレータを作成
                m_pModuleConfiguration = CreateModuleConfigurator(m_pCurrentDevice.bstrDeviceCatalogKey);
        }

        /// <summary>
        /// コンフィグレーションのダイアログを開く
        /// </summary>
        /// <param name="usPosition">操作対象モジュールの位置</param>
        /// <param name="pImage">元になる画像</param>
        /// <param name="bShowHeaderIcon">画像にヘッダを表示するか</param>
        /// <returns></returns>
        public ConfigureModuleCode OpenModuleConfig(ushort usPosition, Image pImage, bool bShowHeaderIcon)
        {
            // The device builds the configuration data for the position and image, and the
            // configurator's result is passed back as it is.
            return m_pModuleConfiguration.OpenModuleConfig(m_pCurrentDevice.GetConfigurationData(usPosition, pImage), bShowHeaderIcon);
        }

		/// <summary>
		/// このデバイスの画像ファイルのフォルダ名を返す
		/// </summary>
		/// <returns>Name of the module image folder.</returns>
		public string GetModuleImageFolderName()
		{
            //ベンダID+プロダクトコード+リビジョン番号(16進数表記)
            return string.Format("{0:x}{1:x}{2:x}", m_pCurrentDevice.dwVendorNumber, m_pCurrentDevice.dwProductNumber, m_pCurrentDevice.dwRevisionNumber);
		}
        /// <summary>実行結果を表すコードの定義</summary>
        public enum Code
        {
            /// <summary>成功</summary>
            OK,
            /// <summary>異常な位置の指定</summary>
            IllegalPos,
            /// <summary>異常なIDの指定</summary>
            IllegalID,
            /// <summary>CoBrickNetエラー</summary>
            CoBrickError,
            /// <summary>アナログIO(16IOポイント)が配置されていない</summary>
            IOPointWarning,
            /// <summary>最大接続モジュール数を越えた</summary>
            MaxModuleError,
            /// <summary>変数が割り当てられている</summary>
            VariableAssigned,
            /// <summary>最大SubIndex数を越えた</summary>
            TooManyObjects,
            /// <summary>その他</summary>
            Unknown,
            /// <summary>
            /// Implicitly numbered 9 through 14 after Unknown = 8, so AddressGap is 14 and the
            /// explicit 0x000F below follows it without a gap.
            /// </summary>
            TooManyModules,
            TooMuchConsumption,
            TooManyInput,
            TooManyOutput,
            BadModule,
            AddressGap,

            /// <summary>変数の場所の結果</summary>
            VariableLocation = 0x000F,


            /// <summary>変数の場所の(アナログIO(16IOポイント)が配置されていない)</summary>
            IOPointWarning_VariableLocation = 0x0010,			

            /// <summary>警告：場所による制限</summary>
            Warnings = 0x0011,
        }
        /// <summary>
        /// モジュールの挿入を行う
        /// </summary>
        /// <param name="usModuleID">挿入するモジュールのモジュールID</param>
        /// <param name="usPosition1based">挿入する場所</param>
        /// <param name="pErrors">エラー情報を保持する場所</param>
        /// <returns></returns>
        public Code InsertModule(ushort usModuleID, ushort usPosition1based, out ModularDevice.ErrorInformation pErrors)
        {
            // Every early return leaves pErrors null; only the device insert call at the end can
            // fill it.
            pErrors = null;

            // ID check.
            if (usModuleID == 0) { return Code.IllegalID; }

            //  address gap check
            InsertModuleCode ret = m_pCurrentDevice.CheckInserting(usModuleID, usPosition1based);
            // Only OK goes on; TooManySubIndex and AddressGap get their own codes, and any other
            // result, warnings included, is reported as Unknown.
            switch (ret)
            {
                case InsertModuleCode.OK:                break;

                case InsertModuleCode.TooManySubIndex:   return Code.TooManyObjects;
                case InsertModuleCode.AddressGap:        return Code.AddressGap;
                default:                                 return Code.Unknown;
            }


            // A second check by the configurator against the connected and supported module lists,
            // run before the device is changed; its result values come from the configurator
            // chosen for this catalog key.
            StructureResultLORMENEX ret2 = m_pModuleConfiguration.CheckAddModuleAllowd(m_pCurrentDevice._lstConnectedModules, usModuleID, usPosition1based, m_pCurrentDevice._dicSupportedModules);
            switch (ret2)
            {
                case StructureResultLORMENEX.TooManyModules:
                    return Code.TooManyModules;

                case StructureResultLORMENEX.TooMuchConsumption:
                    return Code.TooMuchConsumption;

                case StructureResultLORMENEX.TooManyInput:
                    return Code.TooManyInput;

                case StructureResultLORMENEX.TooManyOutput:
                    return Code.TooManyOutput;

                case StructureResultLORMENEX.OK:
                    break;

                default:
                    return Code.Unknown;
            }

            /*------------------------------
	         * Insert a module.
	         *-----------------------------*/
            InsertModuleCode insert_result = m_pCurrentDevice.InsertModule(usModuleID, usPosition1based, out pErrors);

            // Warnings is passed back as its own code separate from OK, and any result not listed
            // becomes Unknown.
            switch (insert_result)
            {
                case InsertModuleCode.OK:                return Code.OK;
                case InsertModuleCode.CoBrickError:      return Code.CoBrickError;
                case InsertModuleCode.TooManySubIndex:   return Code.TooManyObjects;
                case InsertModuleCode.BadModule:         return Code.BadModule;
                case InsertModuleCode.AddressGap:        return Code.AddressGap;
                case InsertModuleCode.Warnings:          return Code.Warnings;

                default: return Code.Unknown;
            }
        }


        /// <summary>
        /// モジュールの移動を行う
        /// </summary>
        /// <param name="usFrom">移動元の場所</param>
        /// <param name="usTo">移動先の場所</param>
        /// <param name="bSkipCheck">移動チェックを行うか</param>
        /// <param name="pErrors">エラー情報を保持する場所</param>
        /// <returns></returns>
        public Code MoveModules(ushort usFrom, ushort usTo, bool bSkipCheck, out ModularDevice.ErrorInformation pErrors)
        {
            pErrors = null;
            // Position 0 is rejected before any check; only usFrom is tested here.
            if (usFrom == 0)
            {
                return Code.IllegalPos;
            }
            // 移動チェック
            if (!bSkipCheck)
            {
                // Skipped entirely when bSkipCheck is true; a BadModule result falls to the
                // default and becomes Unknown.
                switch (m_pCurrentDevice.CheckMoving(usFrom, usTo))
                {
                    case InsertModuleCode.OK:
                        break;

                    case InsertModuleCode.VariableAssigned:
                        return Code.VariableAssigned;

                    case norlatia.LORMENEX_Configuration.InsertModuleCode.TooManySubIndex:
                        return Code.TooManyObjects;

                    case InsertModuleCode.AddressGap:
                        return Code.AddressGap;

                    default:
                        return Code.Unknown;
                }
            }

            Code ret;
            try
            {
                // モジュールの移動を実行
                InsertModuleCode mover = m_pCurrentDevice.MoveModules(usFrom, usTo, out pErrors);
                // Only Warnings and CoBrickError are told apart here; any other returned code is
                // reported as OK.
                if (mover == norlatia.LORMENEX_Configuration.InsertModuleCode.Warnings)
                    ret = Code.Warnings;
                else if (mover == norlatia.LORMENEX_Configuration.InsertModuleCode.CoBrickError)
                    ret = Code.CoBrickError;
                else
                    ret = Code.OK;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Only COMException is caught; other exception types propagate to the caller.
                ret = Code.CoBrickError;
            }
            return ret;
        }
        /// <summary>
        /// モジュールを削除する
        /// </summary>
        /// <param name="usPosition">削除するモジュールの場所</param>
        /// <param name="bSkipCheck">削除チェックを行うか</param>
        /// <param name="pErrors">エラー情報を保持する場所</param>
        /// <returns></returns>
        public Code DeleteModule(ushort usPosition, bool bSkipCheck, out ModularDevice.ErrorInformation pErrors)
        {
            pErrors = null;
            if (usPosition == 0)
            {
                return Code.IllegalPos;
            }

            // 削除チェック
            if (!bSkipCheck)
            {
                // Unlike MoveModules, TooManySubIndex is not listed here, so it and BadModule both
                // become Unknown.
                switch (m_pCurrentDevice.CheckDeleting(usPosition))
                {
                    case InsertModuleCode.OK:
                        break;

                    case InsertModuleCode.VariableAssigned:
                        return Code.VariableAssigned;

                    case InsertModuleCode.AddressGap:
                        return Code.AddressGap;

                    case InsertModuleCode.BadModule:
                    default:
                        return Code.Unknown;
                }
            }

            Code ret;
            try
            {
                // モジュールの削除を実行
                InsertModuleCode remover = m_pCurrentDevice.DeleteModule(usPosition, out pErrors);
                // Only Warnings is told apart; every other returned code is reported as OK, and
                // device errors reach the caller only as COMException, handled below.
                if (remover == norlatia.LORMENEX_Configuration.InsertModuleCode.Warnings)
                    ret = Code.Warnings;
                else
                    ret = Code.OK;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                ret = Code.CoBrickError;
            }
            return ret;
        }

        /// <summary>
		/// Gets the name of the module.
		/// </summary>
		/// <param name="usID">モジュールID</param>
		/// <returns>Name of the module.</returns>
		public string GetName(ushort usID)
		{
		    // Searches the values by wModuleNo rather than by dictionary key, and the first match
		    // wins.
		    foreach (Module obj in m_pCurrentDevice._dicSupportedModules.Values)
            {
                if (obj.wModuleNo == usID)
                {
                    return obj.bstrProductName;
                }
            }
            // Fallback name from the project resources when no supported module has this ID.
            return norlatia.Properties.Resources.Mod_UnknownName;
		}
		/// <summary>
		/// Gets the icon image.
		/// </summary>
		/// <returns>Icon image.</returns>
		public Image GetIcon()
		{
			// A reference comparison: a device that uses the shared default icon gets null back,
			// so callers receive a bitmap only for a device-specific icon.
			if (IconCatalog.DefaultIcon == m_pCurrentDevice.pIcon)
			{
				return null;
			}
			else
			{
				// Icon.ToBitmap creates a new Bitmap on every call.
				return m_pCurrentDevice.pIcon.ToBitmap();
			}
		}
    }
}
