/*
 * Provides fixed folder paths and names as static members. The static constructor sets the
 * application folder from the executing assembly's location, the install base folder beneath it,
 * and the document folder beneath the IO driver's document root. The path properties combine those
 * folders with constant folder names on each read. Apart from the two settable members, every
 * value is fixed once when the type is first used.
 */
namespace norlatia.Misc
{
    using System;
    using System.IO;
    using System.Reflection;


    public static class NORLATIAConfig
    {
        private const string con_CORE = "CATACORE";
        private const string con_USER = "CATAUSER";
        private const string con_IODriverFolderName = "IODriver";
        private const string con_BaseFolderName = "NORLATIA";
        private const string con_WorkFolderName = "TEMP";
        private const string con_LogFolderName = "ErrorLog";
        private const string con_SysFolderName = @"Pro-face Shared\CoBrick 3.0";
        private const string con_EDS_SwitchFile = "NORLATIA.dat"; //keeps track of EDS mode: EXPERT or NOT EXPERT

        public const string con_MutexName = "Peltetro.Europe.CANopen.NORLATIA.Editor.Step7";
        public const string con_CatalogMutexName = "Peltetro.Europe.CANopen.NORLATIA.Editor.Catalog.Step7";

        #region MasterConstants
        public const ushort m_MasterID = 127;
        #endregion

        public static bool _bCoreCatalogEdit
        {
            get { return m_bCoreCatalogEdit; }
            set { m_bCoreCatalogEdit = value; }
        }

        public static string _strMonitorExecutable
        {
            get { return m_strMonitorExecutable; }
            set { m_strMonitorExecutable = value; }
        }
        private static string m_AppLocation;
        private static string m_BaseFolder;
        private static string m_DocumentFolder;
        private static readonly string[] m_CatalogDevices;
        private static string m_strMonitorExecutable;
        private static bool m_bCoreCatalogEdit;

        public static string p_LogFolder
        {
            get
            {
                // e.g. document root "D:\Docs" gives "D:\Docs\IODriver\NORLATIA\ErrorLog".
                return Path.Combine(NORLATIAConfig.m_DocumentFolder, NORLATIAConfig.con_LogFolderName);
            }
        }

        public static string _strSourceCatalogUser
        {
            get
            {
                // The user catalog sits under the document folder, while the core catalog below
                // sits under the install base folder.
                return Path.Combine(NORLATIAConfig.m_DocumentFolder, NORLATIAConfig.con_USER);
            }
        }

        public static string _strSourceCatalogCore
        {
            get
            {
                return Path.Combine(NORLATIAConfig.m_BaseFolder, NORLATIAConfig.con_CORE);
            }
        }
      

        /// <summary>
        /// provides to base of the NORLATIA installation
        /// </summary>
        public static string _strBaseFolder
        {
            get
            {
                return m_BaseFolder;
            }
        }

        public static string p_CatalogManagerWorkFolder
        {
            get
            {
                // For example, document folder D:\Docs\IODriver\NORLATIA gives
                // D:\Docs\IODriver\NORLATIA\TEMP\CATAUSER.
                return Path.Combine(p_ProjectRoot, con_USER);
            }
        }

        public static string p_ProjectRoot
        {
            get
            {
                return Path.Combine(NORLATIAConfig.m_DocumentFolder, con_WorkFolderName);
            }
        }

        public static string p_DocumentFolder
        {
            get
            {
                return m_DocumentFolder;
            }
        }      

        public static string p_Sys
        {
            get
            {
                // The common program files folder is read from the environment on each get.
                string strDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);                
                return Path.Combine(strDir, con_SysFolderName);
            }
        }        

        public static string p_MasterName
        {
            get
            {                 
                return "CA5-CANALL_EX-01";
            }
        }

        public static string[] p_MandatoryDevices
        {
            get
            {
                // Returns the same array on every call, so a caller that changes an element
                // changes it for all callers.
                return m_CatalogDevices;
            }
        }

        #region constructors
        static NORLATIAConfig()
        {
            // p_MasterName depends on no other static field, so it can be read before the folders
            // below are set.
            m_CatalogDevices = new string[]{p_MasterName, "PFHTB_001E"};
            // For example, an assembly in C:\App gives the base folder C:\App\NORLATIA.
            m_AppLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            m_BaseFolder = Path.Combine(m_AppLocation, con_BaseFolderName);

            // DocumentRoot is read only once, at type initialization, so later changes to it do
            // not affect these paths.
            if (ComSystem.IODriver.Library.IodManagerBase.DocumentRoot != null)
            {
                m_DocumentFolder = Path.Combine(ComSystem.IODriver.Library.IodManagerBase.DocumentRoot, NORLATIAConfig.con_IODriverFolderName);
                m_DocumentFolder = Path.Combine(m_DocumentFolder, NORLATIAConfig.con_BaseFolderName);
            }
            else
            {
                // With no document root the folder is relative, "IODriver\NORLATIA", and so resolves
                // against the current working directory.
                m_DocumentFolder = Path.Combine("",NORLATIAConfig.con_IODriverFolderName);
                m_DocumentFolder = Path.Combine(m_DocumentFolder, NORLATIAConfig.con_BaseFolderName);
            }           
        }        
        #endregion
    }

}
