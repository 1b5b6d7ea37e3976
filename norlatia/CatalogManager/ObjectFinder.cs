/*
 * Wraps an array of ObjectIndex values. The array is sorted in place once with ObjectComparer so
 * Exists can binary-search it, and GetNumObjects counts the entries that share a main index.
 */
using System;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CatalogManager
{
    public class ObjectFinder
    {
        private UInt16 m_usSearchFor = 0;
        public Array m_aryObjectIndices = null;

        public Array _aryObjectIndices { get { return m_aryObjectIndices; } }

        private bool CheckObject(Object pObj)
        {
            return ((ObjectIndex)pObj).dwMainIndex == m_usSearchFor;
        }

        public ObjectFinder(Object pArray)
        {
            m_aryObjectIndices = pArray as Array;

            // The caller's own array is reordered, and the field refers to that same array.
            Array.Sort((Array)pArray, new ObjectComparer());
        }

        public bool Exists(ObjectIndex stIndex)
        {
            return (Array.BinarySearch(m_aryObjectIndices, stIndex, new ObjectComparer()) >= 0);
        }

        public int GetNumObjects(UInt16 usIndex)
        {
            // The predicate CheckObject reads this field, so it must be set before FindAll; e.g.
            // for entries with main index 5, 5 and 7, asking for 5 returns 2.
            m_usSearchFor = usIndex;

            Array aryRes = Array.FindAll((Object[])m_aryObjectIndices, new Predicate<Object>(CheckObject));

            return aryRes.GetLength(0);
        }
    }
}
