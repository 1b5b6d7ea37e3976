/*
 * Loads a legacy device's object dictionary once: it reads the mappable profile-area objects from
 * the device interface, sorts them, and wraps each in a CANObjectWrapper that is registered in
 * m_dicAllObjects and as a record object. The default mapping parameters are then reloaded on
 * every call.
 */
using System;

using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.Misc;
using norlatia.LORMENEX_Configuration;

using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
    [Serializable]
    public class LegacyLORMENEXDeviceInformation : DeviceInformation
    {
        #region Constructor
        public LegacyLORMENEXDeviceInformation(NodeWrapper pNodeWrapper) : base(pNodeWrapper)
        { }
        #endregion

        public override void LoadFromStaticInfo()
        {
            if (!m_bIsLoaded)
            {
                Array dicAllObjectsIndex = null;
                using (IImportedDeviceEx dev = m_pOwner.GetCoBrickInterface())
                {
                    Object oList;
                    dev.GetObjectList(ObjectKind.okProfileArea, AttributeKind.akMappable, out oList);
                    dicAllObjectsIndex = (Array)oList;
                    Array.Sort(dicAllObjectsIndex, new ObjectComparer());
                }

                try
                {
                    // StopBatchMode sits in finally so batch mode ends even when wrapping or
                    // adding an object throws; m_bIsLoaded then stays false.
                    m_pOwner.StartBatchMode();
                    foreach (ObjectIndex loopObjIndex in dicAllObjectsIndex)
                    {
                        CANObjectWrapper objItem = new CANObjectWrapper(m_pOwner, loopObjIndex);
                        m_dicAllObjects.Add(new ObjectIndexEx(loopObjIndex), objItem);
                        AddRecordObject(objItem);
                    }
                }
                finally
                {
                    m_pOwner.StopBatchMode();
                }

                m_bIsLoaded = true;
            }
            // This sits outside the load guard, so the mapping is rebuilt on each call.
            m_dicMappingInEDS = LoadDefaultMappingParameters();
        }
    }
}
