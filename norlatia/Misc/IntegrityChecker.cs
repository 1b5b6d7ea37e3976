/*
 * Prepares and checks the working environment. Check creates the needed folders and the user
 * catalog file, then confirms that the required program files, the files in an embedded list, the
 * icon data and three class registrations are present. The steps run in order, and the first
 * exception of any kind stops them and makes Check return false. Along the way the run may delete
 * leftover files, end stray processes, and set the core catalog edit flag and the monitor
 * executable path in NORLATIAConfig.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;

using norlatia.CatalogManager;

namespace norlatia.Misc
{
    /// <summary>
    ///  リソースやファイル、レジストリの確認
    /// </summary>
    class IntegrityChecker
    {
        // コアカタログファイル
        private const string m_strCataCoreFile = "CATACORE.dat";
        // CBのファイル
        private readonly string[] m_CoBrickFiles = new string[]{"Candbs2.exe",
                                                                "CANopenBrick.dll",
                                                                "Cdbsps2.dll",
                                                                "CoBrBinGen2.exe",
                                                                "COPLINK.dll",
                                                                "edmlib.dll",
                                                                "EdsLib4.dll",
                                                                "msvcp60.dll",
                                                                "UnzDll.dll",
                                                                "XErrorII.dll",
                                                                "ZipDll.dll"
            };
        //ユーザーカタログファイル
        private readonly string[] m_CataUserFiles = new string[] {"CATAUSER.FBC"};

        #region " チェック実行関数 "
        /// <summary>
        /// Returns true only if all three steps finish without throwing. The exception itself is
        /// discarded.
        /// </summary>
        public bool Check()
        {
            try
            {
                this.DirectoryCheck();
                this.FileCheck();
                this.RegistryCheck();
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        ///  作業用などのディレクトリの生成
        /// </summary>
        [DebuggerNonUserCode()]
        private void DirectoryCheck()
        {
            //ドキュメント用fフォルダの生成
            Utility.SecureDestinationDir(NORLATIAConfig.p_DocumentFolder, true);
            //プロジェクト用フォルダの生成
            DirectoryInfo objDir = new DirectoryInfo(NORLATIAConfig.p_ProjectRoot);
            // A plain file sitting at the folder path is deleted so the folder can be created.
            if (System.IO.File.Exists(objDir.FullName))
            {
                System.IO.File.Delete(objDir.FullName);
            }

            // A newly created project folder needs no cleanup. An existing one is cleaned only
            // when the named semaphore does not exist.
            if (!objDir.Exists)
            {
                objDir.Create();
            }
            else
            {
                try
                {
                    //自プロセスが以前に起動した事がないことを確認する
                    Semaphore objSem = Semaphore.OpenExisting("Peltetro.Europe.CANopen.NORLATIA.Editor.Step7");
                    // The semaphore exists, so the handle is closed at once and the folder is left
                    // as it is.
                    objSem.Close();
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                    //Mutexが存在しない
                    try
                    {
                        //前回の一時ファイルを削除する
                        Utility.Clean(NORLATIAConfig.p_ProjectRoot);

                        // Each process named candbs2 whose executable sits directly in a folder
                        // with the given name is killed. Reading MainModule or killing can throw,
                        // and the empty catch then skips the rest of this cleanup.
                        Process[] objProcesses = Process.GetProcessesByName("candbs2");
                        foreach (Process objProcess in objProcesses)
                        {
                            if (Path.GetFileName(Path.GetDirectoryName(objProcess.MainModule.FileName)) == "CoBrick 3.0")
                                objProcess.Kill();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            //ユーザーカタログ格納用のフォルダの生成
            objDir = new DirectoryInfo(NORLATIAConfig._strSourceCatalogUser);
            if (System.IO.File.Exists(objDir.FullName))
            {
                System.IO.File.Delete(objDir.FullName);
            }

            if (!objDir.Exists)
            {
                objDir.Create();
            }

            //プロジェクト用ユーザーカタログファイルの生成
            FileInfo objFile = new FileInfo(Path.Combine(NORLATIAConfig._strSourceCatalogUser, this.m_CataUserFiles[0]));

            // The user catalog is written from the embedded resource only when it is missing, so
            // an existing file is kept. A missing resource gives a null stream, which makes
            // BinaryReader throw.
            if (!objFile.Exists)
            {
                Assembly myAsm = Assembly.GetExecutingAssembly();
                Stream myInStream = myAsm.GetManifestResourceStream("norlatia.CatalogManager.CATAUSER.FBC");

                BinaryReader objBR = new BinaryReader(myInStream);
                FileStream fsFileStream = objFile.Create();
                // The whole resource is read into memory and written in a single call.
                fsFileStream.Write(objBR.ReadBytes((int)objBR.BaseStream.Length), 0, (int)objBR.BaseStream.Length);
                fsFileStream.Close();
                objBR.Close();
            }

            //カタログマネージャで使用するディレクトリの生成
            objDir = new DirectoryInfo(NORLATIAConfig.p_CatalogManagerWorkFolder);
            if (System.IO.File.Exists(objDir.FullName))
            {
                System.IO.File.Delete(objDir.FullName);
            }
            if (!objDir.Exists)
            {
                objDir.Create();
            }
            return;
        }

        /// <summary>
        /// ファイルの確認
        /// </summary>
        private void FileCheck()
        {
            //CBのファイルの確認
            DirectoryInfo objDir = new DirectoryInfo(NORLATIAConfig.p_Sys);
            if (objDir.Exists)
            {
                // Every program file must be in p_Sys. A missing folder or the first missing file
                // fails the check.
                foreach (string str in this.m_CoBrickFiles)
                {
                    string file = Path.Combine(NORLATIAConfig.p_Sys, str);
                    if (!File.Exists(file))
                        throw new Exception();
                }
            }
            else
            {
                throw new Exception();
            }

            //内蔵ファイルの確認
            Assembly myAsm = Assembly.GetExecutingAssembly();
            Stream myInStream = myAsm.GetManifestResourceStream("norlatia.Misc.filelist.txt");
            StreamReader objReader = new StreamReader(myInStream);
            string strFileList;

            // Each line of the embedded list is a path relative to the base folder. The first
            // empty line ends the list early.
            while ((strFileList = objReader.ReadLine()) != null)
            {
                if (strFileList == null || strFileList == string.Empty)
                {
                    break;
                }
                string file = Path.Combine(NORLATIAConfig._strBaseFolder, strFileList);
                if (!File.Exists(file))
                {
                    throw new Exception();
                }
            }

            //ユーザーカタログファイルの確認
            objDir = new DirectoryInfo(NORLATIAConfig._strSourceCatalogUser);
            if (objDir.Exists)
            {
                foreach (string str in this.m_CataUserFiles)
                {
                    string file = Path.Combine(NORLATIAConfig._strSourceCatalogUser, str);
                    if (!File.Exists(file))
                        throw new Exception();
                }
            }
            else
            {
                throw new Exception();
            }

            //コアカタログの確認 有無によってコアカタログの編集を可とするかを判断
            FileInfo objFile = new FileInfo(Path.Combine(NORLATIAConfig._strBaseFolder, m_strCataCoreFile));
            // A present core catalog enables editing. Its absence leaves the flag as it was.
            if (objFile.Exists)
            {
                NORLATIAConfig._bCoreCatalogEdit = true;
            }

            //アイコンファイルの確認
            //アイコンの情報
            using (FileStream stream = new FileStream(Path.Combine(NORLATIAConfig._strBaseFolder, "MetaInfo\\ImageList.dat"), System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                // ImageList.dat must exist, since FileMode.Open throws otherwise, and must
                // deserialize to a Hashtable of exactly two entries.
                BinaryFormatter objBinary = new BinaryFormatter();

                //アイコン情報を取得する
                Hashtable objHash = objBinary.Deserialize(stream) as Hashtable;
                if (objHash == null)
                {
                    throw new Exception();
                }
                if (objHash.Count != 2)
                {
                    throw new Exception();
                }
            }
        }

        /// <summary>
        /// レジストリの確認
        /// </summary>
        private void RegistryCheck()
        {
            // Three class IDs must be registered under HKEY_CLASSES_ROOT\CLSID. A missing one
            // throws and fails the check.
            RegistryKey baseKey = Microsoft.Win32.Registry.ClassesRoot;
            RegistryKey clsidKey = baseKey.OpenSubKey("CLSID");
            try
            {
                //タグ自動ビルダーのCLSID
                //ビルド
                RegistryKey guid = clsidKey.OpenSubKey("{B795435A-5308-4D87-9937-4CA9D1C18CF4}");
                if (guid == null)
                {
                    throw new Exception();
                }
                guid.Close();
                //汎用ディバイス用サブタグ生成
                guid = clsidKey.OpenSubKey("{25280D3C-1859-4EAA-9AAA-D65CDF68CEDD}");
                if (guid == null)
                {
                    throw new Exception();
                }
                guid.Close();
                //PLCボード用サブタグ生成
                guid = clsidKey.OpenSubKey("{1455C0CF-A3E3-4D96-B158-DCDFED4DD0BB}");
                if (guid == null)
                {
                    throw new Exception();
                }
                guid.Close();

                //IOモニタ
                try
                {
                    // The monitor path is optional. It is recorded only if the key exists and
                    // names an existing file, and any error here is swallowed.
                    RegistryKey objReg = Registry.LocalMachine.OpenSubKey(@"Software\Pro-face\GP-Pro Ex\IOMonitor");
                    if (objReg != null)
                    {
                        string strMonitor = (string)objReg.GetValue("InstalledPath");
                        objReg.Close();
                        if (File.Exists(strMonitor))
                        {
                            NORLATIAConfig._strMonitorExecutable = strMonitor;
                        }
                    }
                }
                catch { }
            }
            finally
            {
                // Both keys are closed whether or not a class ID was found.
                clsidKey.Close();
                baseKey.Close();
            }

        }
    }
}
