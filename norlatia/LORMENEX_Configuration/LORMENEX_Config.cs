/*
 * Supplies the configuration hook for this module family. An addition is accepted or rejected by
 * validating the whole module list as it would look after the insert. Configuration opens one of
 * two dialogs, chosen by the kind of unit held in the configuration data, and turns the dialog
 * result into OK or Canceled.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using norlatia.CatalogManager;

namespace norlatia.LORMENEX_Configuration
{
    public class LORMENEX_Config : ModuleConfigDll
    {
        #region " Methods "
        /// <summary>
        /// 条件を満たしたモジュールであるか
        /// </summary>
        /// <param name="lstModules">現在の下段モジュールリスト</param>
        /// <param name="usModuleID">追加しようとするモジュールのID</param>
        /// <param name="iPosition">挿入位置</param>
        /// <param name="lstSupported">4100台で使用できるモジュールの辞書</param>
        /// <returns>下記のいずれか
        ///  ・OK
        ///  ・NG_INVALID_STRUCTURE
        ///  ・NG_EXCEED_MAXCOUNT
        //   ・NG_INVALID_MODULE
        /// </returns>
        public StructureResultLORMENEX CheckAddModuleAllowd(List<UInt16> lstModules, UInt16 usModuleID, int iPosition, Dictionary<UInt16, Module> lstSupported)
        {
            // The insert is tried on a copy, so the caller's list is never changed by this check.
            List<UInt16>    lstModified     = new List<UInt16>(lstModules);

            // Insert at Count appends, and a position below 0 or above Count throws
            // ArgumentOutOfRangeException. Example: [A, B] with position 1 and ID X becomes [A, X,
            // B], and that whole list is what CheckStructure judges.
            lstModified.Insert(iPosition, usModuleID);

            return LORMENEXType.CheckStructure(lstModified, lstSupported);
        }

        /// <summary>
        /// 下段モジュールの設定ダイアログを開く
        /// </summary>
        /// <param name="pConfData">モジュールの設定情報リファレンス</param>
        /// <param name="bShowHeaderIcon">コンポジット各面のヘッダのモジュールアイコンを表示するか　デフォルトは表示:true</param>
        /// <returns>下記のいずれか
        ///  ・OK
        ///  ・Canceled
        /// </returns>
        public ConfigureModuleCode OpenModuleConfig(ConfigurationData pConfData, bool bShowHeaderIcon)
        {
            Form                frmModuleGUI;

            // A BaseCoupler unit gets the base dialog, which receives the configuration data twice
            // plus its bitmap and unit. Any other unit gets the I/O dialog.
            if (pConfData._pUnit is BaseCoupler)
                frmModuleGUI = new LORMENEX_Configuration.LORMENEX_Base(pConfData, pConfData, pConfData._bmpBitmap, pConfData._pUnit);
            else
                frmModuleGUI = new LORMENEX_Configuration.LORMENEX_IOGUI(pConfData);

            //モジュールダイアログの表示
            if (frmModuleGUI.ShowDialog() == DialogResult.OK)
                return ConfigureModuleCode.OK;

            // Any dialog result other than OK counts as Canceled.
            return ConfigureModuleCode.Canceled;
        }
        #endregion
    }
}
