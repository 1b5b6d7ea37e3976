// Stand-in for the native CoBrick CANopen engine, which cannot be had here. Reads and writes the
// INI text that EDS and DCF files (CiA 306), the user catalog index and the project file use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// INI text as sections of key=value lines, kept in file order. Section and key names compare
    /// without regard to case; lines starting with ';' are comments.
    /// </summary>
    internal class IniText
    {
        internal class Section
        {
            private readonly List<KeyValuePair<string, string>> m_lstEntries = new List<KeyValuePair<string, string>>();
            private readonly Dictionary<string, int> m_dicPositions = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            public Section(string strName)
            {
                Name = strName;
            }

            public string Name { get; private set; }

            public IEnumerable<KeyValuePair<string, string>> Entries
            {
                get { return m_lstEntries; }
            }

            /// <summary>
            /// The value of a key, or null when the key is absent; setting a key that exists
            /// replaces its value in place.
            /// </summary>
            public string this[string strKey]
            {
                get
                {
                    int iPos;
                    return m_dicPositions.TryGetValue(strKey, out iPos) ? m_lstEntries[iPos].Value : null;
                }
                set
                {
                    int iPos;
                    if (m_dicPositions.TryGetValue(strKey, out iPos))
                    {
                        m_lstEntries[iPos] = new KeyValuePair<string, string>(strKey, value);
                    }
                    else
                    {
                        m_dicPositions.Add(strKey, m_lstEntries.Count);
                        m_lstEntries.Add(new KeyValuePair<string, string>(strKey, value));
                    }
                }
            }
        }

        private readonly List<Section> m_lstSections = new List<Section>();
        private readonly Dictionary<string, Section> m_dicSections = new Dictionary<string, Section>(StringComparer.OrdinalIgnoreCase);

        public IEnumerable<Section> Sections
        {
            get { return m_lstSections; }
        }

        /// <summary>
        /// The section of that name, or null. A name that appears twice in the text gives one
        /// section holding the keys of both.
        /// </summary>
        public Section this[string strName]
        {
            get
            {
                Section pSection;
                return m_dicSections.TryGetValue(strName, out pSection) ? pSection : null;
            }
        }

        public Section Add(string strName)
        {
            Section pSection = this[strName];
            if (pSection == null)
            {
                pSection = new Section(strName);
                m_lstSections.Add(pSection);
                m_dicSections.Add(strName, pSection);
            }
            return pSection;
        }

        public static IniText Parse(string strText)
        {
            IniText pIni = new IniText();
            Section pCurrent = null;
            foreach (string strRaw in strText.Split('\n'))
            {
                string strLine = strRaw.Trim();
                if (strLine.Length == 0 || strLine[0] == ';')
                {
                    continue;
                }
                if (strLine[0] == '[')
                {
                    int iEnd = strLine.IndexOf(']');
                    pCurrent = pIni.Add((iEnd > 0 ? strLine.Substring(1, iEnd - 1) : strLine.Substring(1)).Trim());
                    continue;
                }
                int iEqual = strLine.IndexOf('=');
                // Keys before the first section and lines without '=' carry nothing.
                if (pCurrent != null && iEqual > 0)
                {
                    pCurrent[strLine.Substring(0, iEqual).Trim()] = strLine.Substring(iEqual + 1).Trim();
                }
            }
            return pIni;
        }

        /// <summary>
        /// EDS files are plain ASCII in most cases; text that is not valid UTF-8 is read as Latin-1.
        /// </summary>
        public static string ReadText(string strPath)
        {
            byte[] aryBytes = File.ReadAllBytes(strPath);
            try
            {
                return new UTF8Encoding(false, true).GetString(aryBytes).TrimStart('\uFEFF');
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding(28591).GetString(aryBytes);
            }
        }

        public override string ToString()
        {
            StringBuilder pText = new StringBuilder();
            foreach (Section pSection in m_lstSections)
            {
                pText.Append('[').Append(pSection.Name).Append("]\r\n");
                foreach (KeyValuePair<string, string> pEntry in pSection.Entries)
                {
                    pText.Append(pEntry.Key).Append('=').Append(pEntry.Value).Append("\r\n");
                }
                pText.Append("\r\n");
            }
            return pText.ToString();
        }

        public void Save(string strPath)
        {
            File.WriteAllText(strPath, ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// Reads an unsigned number as CiA 306 writes it: decimal, or hex with a 0x prefix.
        /// </summary>
        public static bool TryNumber(string strText, out uint uiValue)
        {
            uiValue = 0;
            if (strText == null)
            {
                return false;
            }
            string strValue = strText.Trim();
            if (strValue.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return uint.TryParse(strValue.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out uiValue);
            }
            return uint.TryParse(strValue, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out uiValue);
        }

        /// <summary>
        /// A number as TryNumber reads it, or the fallback when the key is absent or not a number.
        /// </summary>
        public static uint Number(string strText, uint uiFallback)
        {
            uint uiValue;
            return TryNumber(strText, out uiValue) ? uiValue : uiFallback;
        }
    }
}
