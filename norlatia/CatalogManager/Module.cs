/*
 * Wraps one catalog module's EDS description: the module info and comment structures plus two
 * object dictionaries passed to the constructor. The constructor hands the extended-object
 * dictionary to a Profile_401, which picks one object per I/O type and computes its size once.
 * After that, every property is a read-only pass-through to the stored structures, the
 * dictionaries or that Profile_401 instance. Sizes and I/O objects are computed only at
 * construction, so later changes to the dictionary do not reach them.
 */
using System;
using System.Collections.Generic;

using norlatia.CoBrickWrappers.Misc;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CatalogManager
{
    public class Module
    {
        ModuleInfoEDS m_stModuleInfo;
        ModuleInfoEDScomments m_stComments;
        // Objects and SubObjects with extended info
        Dictionary<UInt16, ObjectInfoEDSSubExtend> m_dicExtendObjects; // EDS object list extended
        // object without sub objects
        Dictionary<UInt16, ObjectInfoEDSSubExtend> m_dicFixedObjects;

        /// <summary>
        /// Returns the dictionary passed in, not a copy, so edits through it change the Module's
        /// data but not the sizes already computed by Profile_401.
        /// </summary>
        public Dictionary<ushort, ObjectInfoEDSSubExtend> _dicExtendObjects
        {
            get { return m_dicExtendObjects; }
        }

        public Dictionary<ushort, ObjectInfoEDSSubExtend> _dicFixedObjects
        {
            get { return m_dicFixedObjects; }
        }

        Profile_401 m_pModuleDataInfo;
        /// <summary>
        /// Returns Profile_401's own array, indexed by (int)IO_TYPE with four slots (DIN, DOUT,
        /// AIN, AOUT), so writes into it change what DIN_Size and the other size properties return.
        /// </summary>
        public ushort[] _aryIO_Sizes
        {
            get
            {
                return m_pModuleDataInfo._aryIO_Sizes;
            }
        }

        public ObjectInfoEDSSubExtend[] _aryIO_Objects
        {
            get
            {
                return m_pModuleDataInfo._aryIO_Objects;
            }
        }

        public string _stModuleCommends
        {
            get
            {
                return m_stComments.bstrComments;
            }
        }

        public Module(ModuleInfoEDS stModuleInfo,
                    ModuleInfoEDScomments stComments,
                    Dictionary<UInt16, ObjectInfoEDSSubExtend> dicExtendObjects,
                    Dictionary<UInt16, ObjectInfoEDSSubExtend> dicFixedObjects)
        {
            m_stModuleInfo = stModuleInfo;
            m_stComments = stComments;
            m_dicExtendObjects = dicExtendObjects;
            m_dicFixedObjects = dicFixedObjects;
            // Profile_401 looks up the I/O indices only in the extended dictionary, so the
            // fixed-object dictionary plays no part in the sizes.
            m_pModuleDataInfo = new Profile_401(dicExtendObjects);
        }

        /// <summary>
        /// Zero when none of the DIN indices (0x6120, 0x6100, 0x6000) is in the extended
        /// dictionary.
        /// </summary>
        public UInt16 DIN_Size
        {
            get
            {
                return m_pModuleDataInfo._aryIO_Sizes[(int)(Profile_401.IO_TYPE.DIN)];
            }
        }

        public UInt16 DOUT_Size
        {
            get
            {
                return m_pModuleDataInfo._aryIO_Sizes[(int)(Profile_401.IO_TYPE.DOUT)];
            }
        }

        public UInt16 AIN_Size
        {
            get
            {
                return m_pModuleDataInfo._aryIO_Sizes[(int)(Profile_401.IO_TYPE.AIN)];
            }
        }

        public UInt16 AOUT_Size
        {
            get
            {
                return m_pModuleDataInfo._aryIO_Sizes[(int)(Profile_401.IO_TYPE.AOUT)];
            }
        }

        public string bstrDeviceCatalogKey
        {
            get
            {
                return m_stModuleInfo.bstrDeviceCatalogKey;
            }
        }

        public string bstrOrderCode
        {
            get
            {
                return m_stModuleInfo.bstrOrderCode;
            }
        }

        public string bstrProductName
        {
            get
            {
                return m_stModuleInfo.bstrProductName;
            }
        }

        public UInt32 dwProductRevision
        {
            get
            {
                return m_stModuleInfo.dwProductRevision;
            }
        }

        public UInt32 dwProductVersion
        {
            get
            {
                return m_stModuleInfo.dwProductVersion;
            }
        }

        public UInt16 wFixedObjectsCnt
        {
            get
            {
                return m_stModuleInfo.wFixedObjectsCnt;
            }
        }

        public UInt16 wModuleNo
        {
            get
            {
                return m_stModuleInfo.wModuleNo;
            }
        }

        public UInt16 wSubExtendsCnt
        {
            get
            {
                return m_stModuleInfo.wSubExtendsCnt;
            }
        }
    }
}
