/*
 * Supplies the configuration hook for modules handled by GenericIOGUI. Adding such a module is
 * always allowed. Configuring one opens a GenericIOGUI dialog over the given configuration data
 * and turns the dialog result into OK or Canceled.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using norlatia.CatalogManager;

namespace norlatia.LORMENEX_Configuration
{
    public class Gen_Config : ModuleConfigDll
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

            // Every insertion is accepted. None of the arguments are read, so any list, ID,
            // position or dictionary, including null, yields OK.
            return StructureResultLORMENEX.OK;
        }

        /// <summary>
        /// 下段モジュールの設定ダイアログを開く
        /// </summary>
        /// <param name="pConfData">モジュールの設定情報リファレンス</param>
        /// <param name="bShowHeaderIcon">コンポジット各面のヘッダのモジュールアイコンを表示するか　デフォルトは表示 true</param>
        /// <returns>下記のいずれか
        ///  ・OK
        ///  ・Canceled
        /// </returns>
        public ConfigureModuleCode OpenModuleConfig(ConfigurationData pConfData, bool bShowHeaderIcon)
        {
            //処理中のカーソルに変更
            Cursor  objOld  = Cursor.Current;
            Cursor.Current  = Cursors.WaitCursor;
            // The wait cursor stays up while the dialog is built. DoEvents lets the cursor change
            // be processed before the constructor runs.
            Application.DoEvents();

            GenericIO.GenericIOGUI  frmModuleGUI    = new GenericIO.GenericIOGUI(pConfData, bShowHeaderIcon);
            // The previous cursor is restored before ShowDialog, so the modal dialog is used with
            // the normal cursor.
            Cursor.Current  = objOld;

            //モジュールダイアログの表示
            if (frmModuleGUI.ShowDialog() == DialogResult.OK)
            {
                return ConfigureModuleCode.OK;
            }

            // Any dialog result other than OK, such as Cancel or closing the window, is reported
            // as Canceled.
            return ConfigureModuleCode.Canceled;
        }
        #endregion
    }
}
