/*
 * Represents a PDO slot with no content. Its ID, direction and name all come from one stored
 * 16-bit identifier, and it hands both visitor kinds back to the visitor.
 */
using norlatia.CoBrickWrappers.Misc;
using System;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
  [Serializable]
  public class EmptyPDO : PDOWrapper
  {
    private ushort m_usIOD_ID;

    public override ushort _usNodeID
    {
      get
      {
        return this.m_usIOD_ID;
      }
    }

    public override string _strNodeName
    {
      get
      {
        string str = this._bIsInNotOut ? "R" : "T";
        // Only the low byte forms the number. For example, ID 0x0203 has bit 512 set, so the name
        // is RPDO3.
        return str + "PDO" + (this.m_usIOD_ID & 255).ToString();
      }
    }

    public override bool _bIsInNotOut
    {
      get
      {
        return (this.m_usIOD_ID & 512) != 0;
      }
    }

    public EmptyPDO(NodeWrapper pOwner, int iID)
      : base(pOwner)
    {
      // The cast keeps only the low 16 bits of iID.
      this.m_usIOD_ID = (ushort) iID;
    }

    public override bool Accept(ReloadChildrenVisitor pVisitor)
    {
      return pVisitor.Visit(this);
    }

    public override bool Accept(TakeOverVisitor pVisitor)
    {
      return pVisitor.Visit(this);
    }
  }
}
