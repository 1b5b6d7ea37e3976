/*
 * Builds an XML document whose CoBrick root holds one CoBrNode per node ID, in list order. Each
 * node nests a miEDS element inside mlConnected. An empty list yields only the declaration and an
 * empty root.
 */
using System;
using System.Collections.Generic;

using norlatia.Misc;
using System.Xml;

namespace norlatia.IOWindowItems
{
    class LORMENEX_COBR
    {
		public static XmlDocument CreateXML(List<uint> m_lstNodeIDs)
		{
			XmlDocument dummy = new XmlDocument();
			dummy.AppendChild(dummy.CreateXmlDeclaration("1.0", "UTF-8", "yes"));
			XmlElement root = dummy.CreateElement("CoBrick");
			root.SetAttribute("Version", "1.2.4.140");  // Version schould be 1.2.4.140
			dummy.AppendChild(root);

			XmlElement tmpNode = dummy.CreateElement("CoBrNode");
			tmpNode.AppendChild(dummy.CreateElement("mlConnected"));
			XmlElement EDS = dummy.CreateElement("miEDS");
			EDS.SetAttribute("ModuleNo", "20");

			EDS.SetAttribute("ProductName", "ALL");
			XmlNode ins;
			foreach (uint item in m_lstNodeIDs)
			{
				// The ID is set on the template before the deep clone, so each clone keeps its own
				// ID; the template itself never joins the tree.
				tmpNode.SetAttribute("NodeID", item.ToString());
				ins = tmpNode.Clone();
				ins.FirstChild.AppendChild(EDS.Clone());
				root.AppendChild(ins);
			}

			return dummy;
		}
    }
}
