/*
 * Chooses which device object wraps a catalog node and loads it. The legacy flag takes priority
 * over the modular flag, and the chosen object loads its information before it is returned.
 */
using System;
using norlatia.CoBrickWrappers.CoBrickNode;


namespace norlatia.CatalogManager
{
    [Serializable]
    public static class DeviceObjectCreator
    {
        internal static DeviceInfoHandler Create(NodeWrapper pNode, Boolean bIsNew, Boolean bIsModular, Boolean bLegacyLORMENEX)
        {
            DeviceInfoHandler deviceObject;

            if (bLegacyLORMENEX)
            {
                deviceObject = new LegacyLORMENEX(pNode, bIsNew);
            }
            else
            {
                if (bIsModular)
                {
                    deviceObject = new ModularDevice(pNode, bIsNew);
                }
                else
                {
                    deviceObject = new NonModularDevice(pNode, bIsNew);
                }
            }

            // Loading happens here, so every caller receives a populated object whatever its
            // concrete type.
            deviceObject.LoadInformation();

            return deviceObject;
        }
    }
}
