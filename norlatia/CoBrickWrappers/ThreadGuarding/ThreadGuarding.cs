/*
 * Delegates and event kinds for guarded processing, and the edit-device contract. A guarded
 * process and an edit device each report an eEventKind.
 */
using System;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.ThreadGuarding
{
    public delegate void FinishedHandler();

    public delegate void ProcessFunc();

    /// <summary>
    /// None is 0, so a default value means no operation.
    /// </summary>
    public enum eEventKind
    {
        None = 0,
        Calculate = 1,
        ClearLink = 2,
        Generate = 3,
        Upload = 4,
        ObjectList = 5
    }

    public interface GuardedProcess
    {
        eEventKind EventKind
        {
            get;
        }
    }

    /// <summary>
    /// Adds writes, resets, DCF import and export, and generated object lists to IImportedDeviceEx;
    /// ImportDCF and SetGenerateObjectList report problems through an out ErrorList.
    /// </summary>
    public interface IEditDevice : norlatia.CatalogManager.IImportedDeviceEx, IDisposable
    {
        eEventKind EventKind
        {
            get;
        }

        void ExportDCF(string aDCFFilenamePath);

        void GetObjectLayout(ObjectIndex aObject, out object aLayout);

        event EventHandler<ProgressEventArgs> GetObjectListProgress;

        void GetObjectValue(ObjectIndex aObject, out string aValue);

        void GetPdo(ref object aPDO);

        void GetPdoLayout(PdoInfo aPDO, out object aLayout);

        void GetGenerateObjectList(GenerateObjectListKind aSection, out object pavObjects, out object pabsValues);

        void ImportDCF(string aDCFFilenamePath, out ErrorList aErrors);

        void ResetObjectValue(ObjectIndex aObject);

        void ResetPdo(PdoCommPar aPDO);

        void ResetPdoMapping(PdoCommPar aPDO);

        void SetDeviceInfo(DeviceInfoKind aDevInfoKind, object aInfo);

        void SetObjectValue(ObjectIndex aObject, string aValue);

        /// <summary>
        /// Takes a uint value, where SetObjectValue takes a string.
        /// </summary>
        void SetObjectValui(ObjectIndex aObject, uint aValue);

        void SetPdo(PdoCommPar aPDO);

        void SetPdoMapping(PdoInfo aPDO, ObjectIndex[] pavMapping);

        void SetGenerateObjectList(GenerateObjectListKind aSection, ObjectIndex[] pavObjects, string[] pabsValues, out ErrorList aErrors);
    }
}
