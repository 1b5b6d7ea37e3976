/*
 * Represents the PDO mapping window item as a serializable node, built from an index alone, from
 * an index and a byte array, or from serialization data, with each constructor passing the PDO
 * mapping item kind or the data to the base class.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ComSystem.IODriver.Library;
using ComSystem.IODriver.Library.Interop;

namespace norlatia.IOWindowItems
{
	[Serializable]
	public class IODPDO : IODNodeBase
	{
        public IODPDO(int iIndex)
            : base(iIndex, ioan.eIOANWindowItem.iIOANWindowItemPdoMapping)
		{
		}

        #region Constructor & Serialization
        public IODPDO(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		public IODPDO(int iIndex, byte[] aryBytes)
            : base(iIndex, ioan.eIOANWindowItem.iIOANWindowItemPdoMapping, aryBytes)
		{
		}

		#region ICloneable Members

		public override ComSystem.IODriver.Library.IONodeData Clone()
		{
            // The clone is shallow, so any reference-type fields it inherits are shared with the
            // original.
            return this.MemberwiseClone() as IONodeData;
		}

		#endregion
		public override int Check(eIoVarType eVartype, eIoInOutType eIotype, int iNumberOfArrayElements)
		{
			return 0;
		}
        protected override void SyncToConfigToolNode()
        {
        }

    }
}
