/*
 * Classifies CANopen object indices into four I/O kinds and, for each kind, picks one object from
 * a module's extended EDS objects and derives its size. The table m_aryIO_Indices holds one row
 * per kind in priority order. GetIO_TYPE searches it, HasMorePriority ranks two indices within a
 * row, and the constructor takes the first index of each row found in the dictionary, storing the
 * results in two four-slot arrays indexed by (int)IO_TYPE.
 */
using System;
using System.Collections.Generic;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CatalogManager
{
    public class Profile_401
    {
        public enum IO_TYPE
        {
            DIN,
            DOUT,
            AIN,
            AOUT,
            Other
        }

        public static readonly ushort[][] m_aryIO_Indices = new ushort[][] {
            new ushort[]{0x6120, 0x6100, 0x6000}, //DIN
            new ushort[]{0x6320, 0x6300, 0x6200}, //DOUT
            new ushort[]{0x6401}, //AIN
            new ushort[]{0x6411}  //AOUT
        };

        public static readonly List<ushort> m_aryDigital_IO_Indices = new List<ushort>(new ushort[] { 0x6120, 0x6100, 0x6000, 0x6320, 0x6300, 0x6200 });
        public static readonly List<ushort> m_aryAnalog_IO_Indices = new List<ushort>(new ushort[] { 0x6401, 0x6411 });

        ObjectInfoEDSSubExtend[] m_aryIO_Objects = new ObjectInfoEDSSubExtend[(int)(IO_TYPE.Other)];
        public ObjectInfoEDSSubExtend[] _aryIO_Objects
        {
            get { return m_aryIO_Objects; }
        }

        ushort[] m_aryIO_Sizes = new ushort[(int)(IO_TYPE.Other)];
        public ushort[] _aryIO_Sizes
        {
            get { return m_aryIO_Sizes; }
        }

        /// <summary>
        /// True when usNewIndex sits earlier in usOldIndex's row, and always true for an old index
        /// of 0. Example: old 0x6000 (position 2) and new 0x6100 (position 1) give 1 &lt; 2, so
        /// true. Otherwise usOldIndex must be a listed index, since Other has no row in the table.
        /// </summary>
        public static bool HasMorePriority(ushort usOldIndex, ushort usNewIndex)
        {
            if (usOldIndex == 0)
                return true;

            ushort[] aryIoIndices = m_aryIO_Indices[(int)(GetIO_TYPE(usOldIndex))];
            int iOldIndex = -1;
            int iNewIndex = -1;
            for (int i = 0; i < aryIoIndices.GetLength(0); i++)
            {
                if (aryIoIndices[i] == usOldIndex)
                {
                    iOldIndex = i;
                    break;
                }
            }

            for (int i = 0; i < aryIoIndices.GetLength(0); i++)
            {
                if (aryIoIndices[i] == usNewIndex)
                {
                    iNewIndex = i;
                    break;
                }
            }

            return iNewIndex < iOldIndex;
        }

        public static IO_TYPE GetIO_TYPE(ushort usIndex)
        {
            // An unlisted index lets the loop finish at 4, which maps to Other; 0x6401 stops it in
            // row 2, giving AIN.
            int iIo_Type_Index;
            bool bIsFound = false;
            // DIN, DOUT, AIN, AOUT, OTHER
            for (iIo_Type_Index = 0; iIo_Type_Index < (int)(IO_TYPE.Other); iIo_Type_Index++)
            {
                ushort[] aryArrayIndices = m_aryIO_Indices[iIo_Type_Index];
                foreach (ushort usArrayIndex in aryArrayIndices)
                {
                    if (usIndex == usArrayIndex)
                    {
                        bIsFound = true;
                        break;
                    }
                }

                if (bIsFound)
                    break;
            }
            switch (iIo_Type_Index)
            {
                case 0:
                    return IO_TYPE.DIN;
                case 1:
                    return IO_TYPE.DOUT;
                case 2:
                    return IO_TYPE.AIN;
                case 3:
                    return IO_TYPE.AOUT;
                case 4:
                    return IO_TYPE.Other;
            }
            return IO_TYPE.Other;
        }

        public Profile_401(Dictionary<UInt16, ObjectInfoEDSSubExtend> dicSubExtends)
        {
            for (int i = 0; i < (int)(IO_TYPE.Other); i++)
            {
                ushort[] aryArrayIndices = m_aryIO_Indices[i];
                foreach (ushort usArrayIndex in aryArrayIndices)
                {
                    // On a miss TryGetValue stores the default value in the slot and the size is
                    // reset to 0; the break keeps the first, highest-priority hit.
                    if (dicSubExtends.TryGetValue(usArrayIndex, out m_aryIO_Objects[i]))
                    {
                        // Size is BitSize of the data type times bCount, e.g. 16 × 2 = 32 if
                        // BitSize returns 16; a product of 0 falls back to bCountBits.
                        m_aryIO_Sizes[i] = (ushort)(CANObjectWrapper.BitSize(m_aryIO_Objects[i].dwDataType) * m_aryIO_Objects[i].bCount);
                        if (m_aryIO_Sizes[i] == 0)
                        {
                            m_aryIO_Sizes[i] = m_aryIO_Objects[i].bCountBits;
                        }
                        break;
                    }
                    else
                    {
                        m_aryIO_Sizes[i] = 0;
                    }
                }
            }
        }
    }
}
