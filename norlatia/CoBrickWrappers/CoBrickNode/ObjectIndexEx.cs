/*
 * Holds a main index and sub-index pair, built from a packed uint or the interop ObjectIndex
 * struct and converted back to that struct. Pairs order by main index first, then by sub-index.
 */
using System;

using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.CoBrickNode {
    /// <summary>
    /// Summary description for ObjectIndex.
    /// </summary>
    [Serializable]
        public class ObjectIndexEx: IComparable<ObjectIndexEx> {
        public ObjectIndexEx() {
        }

        public ObjectIndexEx( ushort usMain, short ucByte ) {
            m_usMain=usMain;
            m_ucSub=ucByte;
        }

        public ObjectIndexEx(uint usRawIndex) {
            // The upper 16 bits give the main index and bits 8 to 15 the sub-index; the low byte
            // is dropped. Example: 0x12340500 gives main 0x1234, sub 5.
            m_usMain = (ushort)((usRawIndex&0xFFFF0000)>> 16);
            m_ucSub =  (short)((usRawIndex&0xFF00)>> 8);
        }

        public ObjectIndexEx(Belrilor.BrickInterop.CanOpen.ObjectIndex stIndex) {
            m_usMain = stIndex.dwMainIndex;
            m_ucSub = stIndex.dwSubIndex;
        }

        public int Compare( object pLeft, object pRight ) {
            ObjectIndexEx left = (ObjectIndexEx)pLeft;
            ObjectIndexEx right = (ObjectIndexEx)pRight;
            // Packs each pair as main<<8 plus the low byte of the sub-index, so main 0x1234 with
            // sub 5 becomes 0x123405. Sub values outside 0 to 255 compare by their low byte only.
            return (left._usMain<<8 | (byte)left._ucSub ) - (right._usMain<<8 | (byte)right._ucSub);
        }

        public int CompareTo(ObjectIndexEx other) {
            return Compare(this, other);
        }

        public ObjectIndex _stIndex {
            get {
                ObjectIndex idObject;
                idObject.dwMainIndex = m_usMain;
                // Only the low byte of the stored sub-index goes into the struct.
                idObject.dwSubIndex = (byte)m_ucSub;
                return idObject;
            }
        }

        public ushort _usMain {
            get {
                return m_usMain;
            }
            set {
                m_usMain = value;
            }
        }

        public short _ucSub {
            get {
                return m_ucSub;
            }
            set {
                m_ucSub = value;
            }
        }
        private ushort m_usMain;
        private short m_ucSub;
    }
}
