/*
 * Wraps a CanOpen Node so that every call into it, including its disposal, runs inside
 * CoBrickThread.ExecuteWithLock, and re-raises the node's object-list progress with the wrapper as
 * sender. A lambda cannot capture out or ref parameters, so each method that returns data has the
 * lambda write into a local. The local is then copied to the caller's parameter, for most methods
 * in a finally block. The constructor subscribes to the node before any call can report progress.
 * Dispose releases the node under the lock unless m_bInBatchMode is set.
 */
using System;
using System.Runtime.CompilerServices;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.ThreadGuarding
{
    public class GuardedNode : GuardedProcess, IEditDevice, CatalogManager.IImportedDeviceEx, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and set to null by Dispose. The wrapper methods dereference
        /// it inside their lambdas without testing it first.
        /// </summary>
        private Node m_Node;

        /// <summary>
        /// Becomes ObjectList the first time the node reports object-list progress. No code here
        /// sets it back, so it only tells whether such progress has ever been seen.
        /// </summary>
        private eEventKind m_EventKind;

        /// <summary>
        /// Backing delegate for GetObjectListProgress. It is changed only by the synchronized add
        /// and remove accessors below.
        /// </summary>
        private EventHandler<ProgressEventArgs> m_GetObjectListProgress;

        public eEventKind EventKind { get { return m_EventKind; } }

        /// <summary>
        /// Set while this instance is a node's batch interface; Dispose then leaves the node open,
        /// so that using blocks in batch mode do not close it before StopBatchMode.
        /// </summary>
        internal bool m_bInBatchMode;

        /// <summary>
        /// Subscribing here lets the node hold a reference to this wrapper through the handler. No
        /// code here removes that subscription, not even Dispose.
        /// </summary>
        public GuardedNode(Node pNode)
        {
            m_Node = pNode;
            m_Node.GetObjectListProgress += OnGetObjectListProgress;
        }

        public event EventHandler<ProgressEventArgs> GetObjectListProgress
        {
            // On an instance member, Synchronized locks on this object. An add and a remove from
            // different threads therefore cannot overwrite each other's combined delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_GetObjectListProgress = (EventHandler<ProgressEventArgs>)Delegate.Combine(m_GetObjectListProgress, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_GetObjectListProgress = (EventHandler<ProgressEventArgs>)Delegate.Remove(m_GetObjectListProgress, value);
            }
        }

        /// <summary>
        /// Runs on whatever thread the node raises progress on. The kind is recorded before
        /// subscribers are called, so they can already read EventKind as ObjectList.
        /// </summary>
        private void OnGetObjectListProgress(object sender, ProgressEventArgs e)
        {
            m_EventKind = eEventKind.ObjectList;
            // The null-conditional call reads the delegate field once. Subscribers receive this
            // wrapper as sender instead of the underlying node.
            m_GetObjectListProgress?.Invoke(this, e);
        }

        /// <summary>
        /// Setting m_Node to null makes a second Dispose do nothing. In batch mode nothing is
        /// released and m_Node stays set, so a later Dispose after m_bInBatchMode is cleared still
        /// closes the node.
        /// </summary>
        public void Dispose()
        {
            if (m_Node != null && !m_bInBatchMode)
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.Dispose());
                m_Node = null;
            }
        }

        /// <summary>
        /// The result comes back in the local variant. Because the copy to aInfo sits in finally,
        /// the caller's variable is written even when the locked call throws, and then receives
        /// whatever variant held at that point, null by default.
        /// </summary>
        public void GetDeviceInfo(DeviceInfoKind aDevInfoKind, out object aInfo)
        {
            object variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.GetDeviceInfo(aDevInfoKind, out variant));
            }
            finally
            {
                aInfo = variant;
            }
        }

        /// <summary>
        /// With Just My Code enabled, DebuggerNonUserCode makes the debugger step over this method
        /// and not break inside it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void GetObjectInfo(ObjectIndex aObject, ObjectInfoKind aObjInfoKind, out object aInfo)
        {
            object variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.GetObjectInfo(aObject, aObjInfoKind, out variant));
            }
            finally
            {
                aInfo = variant;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void GetObjectInfo(ModuleObject aObject, ObjectInfoKind aObjInfoKind, out object aInfo)
        {
            object variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.GetObjectInfo(aObject, aObjInfoKind, out variant));
            }
            finally
            {
                aInfo = variant;
            }
        }

        public void GetObjectLayout(ObjectIndex aObject, out object aLayout)
        {
            object variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.GetObjectLayout(aObject, out variant));
            }
            finally
            {
                aLayout = variant;
            }
        }

        /// <summary>
        /// A progress subscriber may run during this call, depending on when the node raises
        /// GetObjectListProgress.
        /// </summary>
        public void GetObjectList(ObjectKind aObjectKindFilter, AttributeKind aAttributeFilter, out object pavObjects)
        {
            object variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.GetObjectList(aObjectKindFilter, aAttributeFilter, out variant));
            }
            finally
            {
                pavObjects = variant;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void GetObjectValue(ObjectIndex aObject, out string aValue)
        {
            string variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.GetObjectValue(aObject, out variant));
            }
            finally
            {
                aValue = variant;
            }
        }

        /// <summary>
        /// aPDO is copied in, passed by reference to the node and copied back. There is no finally
        /// here, so if the call throws, aPDO keeps the value it had before the call.
        /// </summary>
        public void GetPdo(ref object aPDO)
        {
            object variant = aPDO;
            CoBrickThread.ExecuteWithLock(() => m_Node.GetPdo(ref variant));
            aPDO = variant;
        }

        public void GetPdoLayout(PdoInfo aPDO, out object aLayout)
        {
            object variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.GetPdoLayout(aPDO, out variant));
            }
            finally
            {
                aLayout = variant;
            }
        }

        public void GetPdoList(out object pavPdoList)
        {
            object variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.GetPdoList(out variant));
            }
            finally
            {
                pavPdoList = variant;
            }
        }

        public void GetPdoMapping(PdoInfo aPDO, out object pavMapping)
        {
            object variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.GetPdoMapping(aPDO, out variant));
            }
            finally
            {
                pavMapping = variant;
            }
        }

        /// <summary>
        /// The error list is returned as an out value. The caller must inspect it, since this
        /// method itself raises nothing for the errors it contains.
        /// </summary>
        public void ImportDCF(string aDCFFilenamePath, out ErrorList aErrors)
        {
            ErrorList variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.ImportDCF(aDCFFilenamePath, out variant));
            }
            finally
            {
                aErrors = variant;
            }
        }

        public void ResetObjectValue(ObjectIndex aObject)
        {
            CoBrickThread.ExecuteWithLock(() => m_Node.ResetObjectValue(aObject));
        }

        public void ResetPdo(PdoCommPar aPDO)
        {
            CoBrickThread.ExecuteWithLock(() => m_Node.ResetPdo(aPDO));
        }

        public void ResetPdoMapping(PdoCommPar aPDO)
        {
            CoBrickThread.ExecuteWithLock(() => m_Node.ResetPdoMapping(aPDO));
        }

        public void SetDeviceInfo(DeviceInfoKind aDevInfoKind, object aInfo)
        {
            CoBrickThread.ExecuteWithLock(() => m_Node.SetDeviceInfo(aDevInfoKind, aInfo));
        }

        public void SetObjectInfo(ObjectIndex aObject, ObjectInfoKind aObjInfoKind, object aInfo)
        {
            CoBrickThread.ExecuteWithLock(() => m_Node.SetObjectInfo(aObject, aObjInfoKind, aInfo));
        }

        public void SetObjectValue(ObjectIndex aObject, string aValue)
        {
            CoBrickThread.ExecuteWithLock(() => m_Node.SetObjectValue(aObject, aValue));
        }

        /// <summary>
        /// Takes the value as an unsigned integer, whereas SetObjectValue takes a string. Both
        /// forward their argument to the node unchanged.
        /// </summary>
        public void SetObjectValui(ObjectIndex aObject, uint aValue)
        {
            CoBrickThread.ExecuteWithLock(() => m_Node.SetObjectValui(aObject, aValue));
        }

        public void SetPdo(PdoCommPar aPDO)
        {
            CoBrickThread.ExecuteWithLock(() => m_Node.SetPdo(aPDO));
        }

        /// <summary>
        /// The array reference is passed to the node as is, so the node sees the caller's array
        /// itself.
        /// </summary>
        public void SetPdoMapping(PdoInfo aPDO, ObjectIndex[] pavMapping)
        {
            CoBrickThread.ExecuteWithLock(() => m_Node.SetPdoMapping(aPDO, pavMapping));
        }

        public void ExportDCF(string aDCFFilenamePath)
        {
            CoBrickThread.ExecuteWithLock(() => m_Node.ExportDCF(aDCFFilenamePath));
        }

        public void GetModuleInfo(ModuleInfoKind aModInfoKind, ushort aModuleNo, out object aInfo)
        {
            object variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.GetModuleInfo(aModInfoKind, aModuleNo, out variant));
            }
            finally
            {
                aInfo = variant;
            }
        }

        public void GetModuleList(ModuleListKind aModList, out object pavModuleNos)
        {
            object variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.GetModuleList(aModList, out variant));
            }
            finally
            {
                pavModuleNos = variant;
            }
        }

        /// <summary>
        /// Like the other out methods, aErrors is written in finally, so it is null if the node
        /// throws before producing a list.
        /// </summary>
        public void DeleteModule(ushort aModuleIdx, out ErrorList aErrors)
        {
            ErrorList variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.DeleteModule(aModuleIdx, out variant));
            }
            finally
            {
                aErrors = variant;
            }
        }

        /// <summary>
        /// Both results are copied in the same finally block. If the call throws, each keeps
        /// whatever the node had written so far, null by default.
        /// </summary>
        public void GetGenerateObjectList(GenerateObjectListKind aSection, out object pavObjects, out object pabsValues)
        {
            object variant1 = null;
            object variant2 = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.GetGenerateObjectList(aSection, out variant1, out variant2));
            }
            finally
            {
                pavObjects = variant1;
                pabsValues = variant2;
            }
        }

        /// <summary>
        /// The two parallel arrays are passed through as is. Any check that their lengths match is
        /// left to the node, whose findings come back in aErrors.
        /// </summary>
        public void SetGenerateObjectList(GenerateObjectListKind aSection, ObjectIndex[] pavObjects, string[] pabsValues, out ErrorList aErrors)
        {
            ErrorList variant = null;
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Node.SetGenerateObjectList(aSection, pavObjects, pabsValues, out variant));
            }
            finally
            {
                aErrors = variant;
            }
        }

        /// <summary>
        /// Runs under the same lock as DeleteModule and GetModuleList, so a module added here is
        /// not seen half-added by a call made from another thread.
        /// </summary>
        public void AddModule(ushort aModuleNo)
        {
            CoBrickThread.ExecuteWithLock(() => m_Node.AddModule(aModuleNo));
        }
    }
}
