using System;
using System.Runtime.InteropServices;
using System.Collections.Specialized;

namespace norlatia.CatalogManager
{
    /// <summary>
    /// Bedienung von Ini Dateien
    /// </summary>
    internal class IniFile : EDSFile
    {
        /// <summary>
        /// Filled by GetSections, but also replaced by every GetStringList call, including those
        /// from GetKeys.
        /// </summary>
        public StringCollection m_lstSections;

        #region Einlesen eines Inifiles
        /// <summary>
        /// Liest INI Parameter aus Section als Integer
        /// </summary>
        [DllImport("kernel32")]
        public static extern UInt32 GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);

        /// <summary>
        /// Liest alle Parameter einer Section aus
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileSection")]
        private static extern UInt32 GetPrivateProfileSection(String lpAppName, Byte[] lpReturnedString, UInt32 nSize,
            String lpFileName);

        /// <summary>
        /// Liest alle Namen von Sections
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileSectionNames")]
        private static extern UInt32 GetPrivateProfileSectionNames(Byte[] lpszReturnBuffer, UInt32 nSize, String lpFileName);

        /// <summary>
        /// Parameter in ini Datei als String
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern UInt32 GetPrivateProfileString(String lpAppName, String lpKeyName, String lpDefault,
            Byte[] lpReturnedString, UInt32 nSize, String lpFileName);

        /// <summary>
        /// Parameter aus struct-Datei als struct (s.o. beim Schreiben)
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileStruct")]
        private static extern bool GetPrivateProfileStruct(String lpszSection, String lpszKey, Object lpStruct, UInt32 uSizeStruct, String szFile);
        #endregion

        #region Schreiben eines Inifiles
        /// <summary>
        /// Alle Parameter einer Section in einem Rutsch schreiben
        /// Section muss als "Section=Paramname\0Parmname2\0*PARAMWERT=0\0Parmname4\0PARAMWERT2\0\0" übergegeben werden
        /// </summary>
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileSection")]
        private static extern bool WritePrivateProfileSection(String lpAppName, String lpString, String lpFileName);

        /// <summary>
        /// In einzelnen Parameter eintragen/überschreiben
        /// </summary>
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern bool WritePrivateProfileString(String lpAppName, String lpKeyName,
            String lpString, String lpFileName);

        /// <summary>
        /// struct in ini Datei schreiben
        /// kein string übergeben, sondern eine Klasse, indem die gewünschten Parameter stehen mit speziellen Marshaling Optionen
        /// </summary>
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileStruct")]
        private static extern bool WritePrivateProfileStruct(String lpszSection, String lpszKey, Object lpStruct, UInt32 uSizeStruct, String szFile);
        #endregion

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="strFileName">
        /// Zu ladende Datei
        /// </param>
        public IniFile(String strFileName)
            : base(strFileName)
        {
        }

        /// <summary>
        /// Liest die Sections aus der Datei
        /// </summary>
        public void GetSections()
        {
            // The buffer is sized to the file length, so a result cannot outgrow it. A size of 0
            // yields an empty list.
            Byte[] nSections = new Byte[m_lFilesize];
            GetPrivateProfileSectionNames(nSections, m_lFilesize, m_strFileName);
            GetStringList(nSections, out m_lstSections);
        }

        /// <summary>
        /// Liest Keys für eine bestimmte Section.
        /// </summary>
        /// <param name="strSection">
        /// Section die bearbeitet werden soll
        /// </param>
        public void GetKeys(String strSection)
        {
            // The key list is built and then discarded; only the m_lstSections side effect of
            // GetStringList remains.
            Byte[] nKeys = new Byte[m_lFilesize];
            GetPrivateProfileSection(strSection, nKeys, this.m_lFilesize, m_strFileName);
            StringCollection lstStrings;
            GetStringList(nKeys, out lstStrings);
        }

        /// <summary>
        /// Konvertiert Characters in Strings
        /// </summary>
        /// <param name="buf">
        /// Zu konvertierende Characters
        /// </param>
        /// <param name="lstStrings">
        /// Ausgabeliste
        /// </param>
        private void GetStringList(Byte[] buf, out StringCollection lstStrings)
        {
            // Splits a buffer of NUL-terminated strings, with a double NUL marking the end, into a
            // collection. Bytes are decoded as ASCII. An empty string cannot occur, because two
            // NULs in a row end the scan.
            int length = 0;
            long offset = 0;
            lstStrings = new StringCollection();
            // The result is also written over m_lstSections on every call.
            m_lstSections = lstStrings;

            foreach (Byte c in buf)
            {
                if (c == 0)
                {
                    if (length == 0)
                        break;
                    lstStrings.Add(new string(System.Text.Encoding.ASCII.GetChars(buf, (int)offset, length)));
                    offset += (long)(length + 1);
                    length = 0;
                }
                else
                    length++;
            }
        }

        /// <summary>
        /// Key der aus dem Enum abgeleitet wird, der auszuführenden Operation auf dem angewählten Objekt
        /// </summary>
        /// <param name="eOperation">Operation</param>
        /// <returns>Key in Form eines Strings</returns>
        /// <exception cref="ArgumentException">Tritt auf, wenn nicht vom eOperation aufgefundene Operation bekannt ist.</exception>
        private string GetKeyForOperation(EDSFile.Operation eOperation)
        {
            // The returned key names must match the keys in the description file exactly.
            switch (eOperation)
            {
                case Operation.HighLimit:
                    return "HighLimit";
                case Operation.LowLimit:
                    return "LowLimit";
                case Operation.DefaultValue:
                    return "DefaultValue";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Indexindizierte Operation durchführen
        /// </summary>
        /// <param name="pIndex">Objektindex</param>
        /// <exception cref="ArgumentException">Tritt auf, wenn nicht vom eOperation aufgefundene Operation bekannt ist.</exception>
        public override void DoProcess(EDSFile.ObjectIndex pIndex)
        {
            // Section names use lowercase hex with no prefix or padding. For example, index 0x6002
            // gives "6002", and sub index 10 in the array overload gives "sub" followed by "a".
            string strSection = string.Format("{0:x}", pIndex.m_usMainIdx);
            EraseKey(strSection, GetKeyForOperation(pIndex.m_eOperation), m_strFileName);
        }

        /// <summary>
        /// Array-indexindizierte Operation durchführen
        /// </summary>
        /// <param name="pIndex">Array Objektindex</param>
        /// <exception cref="ArgumentException">Tritt auf, wenn nicht vom eOperation aufgefundene Operation bekannt ist.</exception>
        public override void DoProcess(EDSFile.ArrayObjectIndex pIndex)
        {
            string strSection = string.Format("{0:x}sub{1:x}", pIndex.m_usMainIdx, pIndex.m_ucSubIdx);
            EraseKey(strSection, GetKeyForOperation(pIndex.m_eOperation), m_strFileName);
        }

        /// <summary>
        /// Indexindizierte Operation auf Submodul durchführen
        /// </summary>
        /// <param name="pIndex">Submodul Operationsitem</param>
        /// <exception cref="ArgumentException">Tritt auf, wenn nicht vom eOperation aufgefundene Operation bekannt ist.</exception>
        public override void DoProcess(EDSFile.SubExtendObjectIndex pIndex)
        {
            // The module ID is written in decimal, while the index is written in hex. For example,
            // module 3 with index 0x2000 gives "M3SubExt2000".
            string strSection = string.Format("M{0}SubExt{1:x}", pIndex.m_usModuleID, pIndex.m_usMainIdx);
            EraseKey(strSection, GetKeyForOperation(pIndex.m_eOperation), m_strFileName);
        }

        /// <summary>
        /// Indexindizierte Operation auf Fixmodul durchführen
        /// </summary>
        /// <param name="pIndex">Fixmodul Operationsitem</param>
        /// <exception cref="ArgumentException">Tritt auf, wenn nicht vom eOperation aufgefundene Operation bekannt ist.</exception>
        public override void DoProcess(EDSFile.FixedExtendObjectIndex pIndex)
        {
            string strSection = string.Format("M{0}Fixed{1:x}", pIndex.m_usModuleID, pIndex.m_usMainIdx);
            EraseKey(strSection, GetKeyForOperation(pIndex.m_eOperation), m_strFileName);
        }

        /// <summary>
        /// Array-indexindizierte Operation auf Fixmodul durchführen
        /// </summary>
        /// <param name="pIndex">Fixmodul Array Operationsitem</param>
        /// <exception cref="ArgumentException">Tritt auf, wenn nicht vom eOperation aufgefundene Operation bekannt ist.</exception>
        public override void DoProcess(EDSFile.FixedExtendArrayObjectIndex pIndex)
        {
            string strSection = string.Format("M{0}Fixed{1:x}sub{2:x}", pIndex.m_usModuleID, pIndex.m_usMainIdx, pIndex.m_ucSubIdx);
            EraseKey(strSection, GetKeyForOperation(pIndex.m_eOperation), m_strFileName);
        }

        /// <summary>
        /// Writes an empty value to the key and then reads it back, stopping once the read returns
        /// 0 characters. After 11 attempts it gives up silently, without reporting success or
        /// failure.
        /// </summary>
        private void EraseKey(string strSectionName, string strKey, string strFilename)
        {
            Byte[] ByStr = new Byte[1024];

            int i = 0;
            while (true)
            {
                if (i > 10)
                    return;
                // Passing "" sets the key to an empty value rather than deleting it. The loop only
                // checks that the value now reads as empty.
                WritePrivateProfileString(strSectionName, strKey, "", strFilename);
                ++i;
                // The read returns the number of characters copied, so 0 means the value is empty
                // or the key is absent.
                if (GetPrivateProfileString(strSectionName, strKey, "", ByStr, 1024, strFilename) == 0)
                    break;
            }
        }
    }
}
