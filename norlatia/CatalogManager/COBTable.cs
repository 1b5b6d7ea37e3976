/*
 * Tracks a write position inside an object as a sub-index plus a bit offset within it, and orders
 * object indices. Offset's constructor folds an oversize bit offset into whole sub-indices using
 * the data type's bit width. The subclasses then advance that position item by item through
 * Increment, with RoundUp used to align before an item is placed. NoGapOffset packs items back to
 * back, while GapOffset keeps bit items from straddling two sub-indices and starts whole items on
 * a fresh sub-index. Clone lets a caller advance a copy while keeping the original position.
 */
using System;
using System.Collections.Generic;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CatalogManager
{
  /// <summary>
  /// Keeps and calculates post offsets for NxPDOs
  /// </summary>
  [Serializable]
  public abstract class Offset
  {
    #region Fields
    protected int m_iSubIndex;
    protected int m_uiBitOffset;
    #endregion

    public abstract void Increment(ObjectInfoEDSSubExtend stObjectInfo);
    public abstract bool RoundUp(ObjectInfoEDSSubExtend stObjectInfo);

    #region Properties
    public int _iSubIndex { 
      get {return m_iSubIndex; }
      set { m_iSubIndex = value; }
    }
    public int _uiBitOffset { get { return m_uiBitOffset; } }

    public int _iLastSubIndex {
      get {
        // Reports the last sub-index holding any bits: with a zero bit offset the current
        // sub-index is still empty, so sub-index 3 at offset 0 gives 2, while sub-index 3 at
        // offset 5 gives 3.
        return m_iSubIndex - ((m_uiBitOffset == 0) ? 1 : 0);
      } 
    }
    #endregion

    #region Constructor
    public Offset(int iSubIndex, int uiBitOffset, ObjectInfoEDSSubExtend stObjectInfo) {
      // Bit offsets at or beyond the type width are carried into sub-indices: with an 8-bit type,
      // sub-index 1 and bit offset 20 become sub-index 3 and bit offset 4.
      var iBitsLeft = CoBrickWrappers.Misc.CANObjectWrapper.BitSize(stObjectInfo.dwDataType);
      m_iSubIndex = iSubIndex;
      if (iBitsLeft <= uiBitOffset) {
        m_iSubIndex += uiBitOffset / iBitsLeft;
        m_uiBitOffset = uiBitOffset % iBitsLeft;
      } else {
        m_uiBitOffset = uiBitOffset;
      }
    }

    // we want to clone the offset so we only move over one item
    public Offset Clone(){
      // MemberwiseClone copies both int fields, so advancing the clone leaves this offset
      // unchanged.
      return MemberwiseClone() as Offset;
    }
    #endregion
  }

  [Serializable]
  public class NoGapOffset : Offset
  {

    public override void Increment(ObjectInfoEDSSubExtend stObjectInfo) {
      m_iSubIndex += stObjectInfo.bCount;
      m_uiBitOffset += stObjectInfo.bCountBits;
      // Bits are carried in units of the data type's width. For example, with an 8-bit type an
      // offset of 6 plus 4 bits becomes the next sub-index with an offset of 2.
      var iBitsLeft = CoBrickWrappers.Misc.CANObjectWrapper.BitSize(stObjectInfo.dwDataType);
      if (m_uiBitOffset >= iBitsLeft) {
        m_iSubIndex += m_uiBitOffset / iBitsLeft;
        m_uiBitOffset %= iBitsLeft;
      }
    }

    public NoGapOffset(int iSubIndex, int uiBitOffset, ObjectInfoEDSSubExtend stObjectInfo) : base(iSubIndex, uiBitOffset, stObjectInfo) { }


    public override bool RoundUp(ObjectInfoEDSSubExtend stObjectInfo) {
      // Packing has no alignment, so nothing is ever moved and true is always returned.
      return true;
    }
  }

  [Serializable]
  public class GapOffset : Offset
  {
    #region Methods
    public override bool RoundUp(ObjectInfoEDSSubExtend stObjectInfo) {
      var iBitsLeft = CoBrickWrappers.Misc.CANObjectWrapper.BitSize(stObjectInfo.dwDataType);
      // Returns false when it moved the position to the start of the next sub-index and true when
      // it left it unchanged; whole items (bCount set) must start on a sub-index boundary, so any
      // pending bits are abandoned.
      if (stObjectInfo.bCount != 0) {
        if (m_uiBitOffset != 0) {
          m_uiBitOffset = 0;
          m_iSubIndex++;
          return false;
        }
      } else {
        // round up if it does not fit in the current sub index
        if (iBitsLeft < m_uiBitOffset + stObjectInfo.bCountBits) {
          // Example with an 8-bit type: offset 6 plus 4 more bits needs 10 bits, so the item
          // starts at bit 0 of the next sub-index.
          m_iSubIndex++;
          m_uiBitOffset = 0;
          return false;
        }
      }
      return true;
    }


    public override void Increment(ObjectInfoEDSSubExtend stObjectInfo) {
      var iBitsLeft = CoBrickWrappers.Misc.CANObjectWrapper.BitSize(stObjectInfo.dwDataType);
      if (stObjectInfo.bCount != 0) {
        // A partly filled sub-index is skipped before the whole items are counted, so sub-index 2
        // at offset 3 plus 1 item ends at sub-index 4, offset 0.
        if (m_uiBitOffset != 0) {
          m_uiBitOffset = 0;
          m_iSubIndex += 1 + stObjectInfo.bCount;
        } else {
          m_iSubIndex += stObjectInfo.bCount;
        }
      } else {
        if (m_uiBitOffset + stObjectInfo.bCountBits < iBitsLeft) {
          m_uiBitOffset += stObjectInfo.bCountBits;
        } else if (m_uiBitOffset + stObjectInfo.bCountBits == iBitsLeft) {
          m_uiBitOffset = 0;
          m_iSubIndex++;
        } else {
          // The bit item would straddle the boundary, so it is placed at the start of the next
          // sub-index and the new offset is its own width: 8-bit type, offset 6, 4 bits gives the
          // next sub-index at offset 4.
          m_iSubIndex++;
          m_uiBitOffset = stObjectInfo.bCountBits;
        }
      }
    }

    public GapOffset(int iSubIndex, int uiBitOffset, ObjectInfoEDSSubExtend stObjectInfo) : base(iSubIndex, uiBitOffset, stObjectInfo) { }
    #endregion
  }

  /// <summary>
  /// Compares objects from a CoBrick by main index an sub index
  /// </summary>
  [Serializable]
  public class ObjectComparer : System.Collections.IComparer
  {
    public int Compare(object pLeft, object pRight) {
      ObjectIndex left = (ObjectIndex)pLeft;
      ObjectIndex right = (ObjectIndex)pRight;
      // Packs the main index above the byte-sized sub-index into one key so the difference orders
      // by main index first: (0x1000, 1) against (0x1000, 2) gives -1.
      return (left.dwMainIndex << 8 | left.dwSubIndex) - (right.dwMainIndex << 8 | right.dwSubIndex);
    }
  }
}
