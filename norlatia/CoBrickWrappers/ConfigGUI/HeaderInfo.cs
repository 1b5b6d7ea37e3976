/*
 * Read-only holder for a node ID, baud rate text and version text, all fixed at construction and
 * read through properties; _uiVersion returns the version string.
 */
using System;

namespace norlatia.CoBrickWrappers.ConfigGUI {
  public class HeaderInfo {
    public UInt16 _usNodeID {
      get { return m_usNodeID; }
    }

    public string _strBaudrate {
      get { return m_strBaudrate; }
    }

    public string _uiVersion {
      get { return m_strVersion; }
    }

    private UInt16 m_usNodeID;
    private string m_strBaudrate;
    private string m_strVersion;


    public HeaderInfo(UInt16 usID, string strBaudrate, string strVersion) {
      m_strBaudrate = strBaudrate;
      m_usNodeID = usID;
      m_strVersion = strVersion;
    }
  }
}
