/*
 * Two key-matching helpers for catalog devices. DeviceCompare orders devices by catalog key
 * ignoring case, using CaseInsensitiveComparer with the current culture, for sorting and binary
 * search. KeyComparer holds one key and supplies Compare methods that serve as predicates for
 * List.Exists and List.Find.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CatalogManager
{
    public class DeviceCompare : IComparer<CatalogDevice>
    {
        private CaseInsensitiveComparer m_Compare = new CaseInsensitiveComparer();

        public int Compare(CatalogDevice pLeft, CatalogDevice pRight)
        {
              return m_Compare.Compare(pLeft.bstrDeviceCatalogKey, pRight.bstrDeviceCatalogKey);
        }
    }

    public class KeyComparer
    {
        private String m_strKeyToCompare;

        public KeyComparer(String strKey)
        {
            m_strKeyToCompare = strKey;
        }

        public bool Compare(String strCompare)
        {
            // Ordinal and case-insensitive, so "drive" matches "DRIVE"; a null stored key makes
            // this call throw.
            return m_strKeyToCompare.Equals(strCompare, StringComparison.OrdinalIgnoreCase);
        }

        public bool Compare(CatalogDevice pCompare)
        {
            return m_strKeyToCompare.Equals(pCompare.bstrDeviceCatalogKey, StringComparison.OrdinalIgnoreCase);
        }
    }
}
