/*
 * Serializes access to a CanOpen Project by passing each operation as a lambda to
 * CoBrickThread.ExecuteWithLock. Results come back through captured locals, which are copied into
 * the out parameters once the locked call returns. Node results are wrapped in GuardedNode before
 * they reach the caller. The constructor subscribes to the project's three progress events and
 * re-raises them from this wrapper. Dispose sets the project field to null, so calls other than
 * Dispose must come before it.
 */
using System;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.ThreadGuarding
{
    /// <summary>
    /// Wraps one Project so that every call into it runs inside CoBrickThread.ExecuteWithLock. The
    /// nodes it hands out are wrapped in GuardedNode, so they are guarded the same way.
    /// </summary>
    public class GuardedProject
    {
        private Project m_Project;

        public event EventHandler<ProgressEventArgs> CalculateProgress;

        public event EventHandler<ProgressEventArgs> GenerateProgress;

        public event EventHandler<ProgressEventArgs> UploadProgress;

        /// <summary>
        /// The raw project, for the project server only (CloseProject).
        /// </summary>
        public Project IProject { get { return m_Project; } }

        public GuardedProject(Project pProject)
        {
            m_Project = pProject;
            // Progress from the inner project is re-raised with this wrapper as sender, so
            // subscribers never see the raw Project.
            m_Project.CalculateProgress += OnCalculateProgress;
            m_Project.GenerateProgress += OnGenerateProgress;
            m_Project.UploadProgress += OnUploadProgress;
        }

        private void OnCalculateProgress(object sender, ProgressEventArgs e)
        {
            // The null-conditional Invoke reads the delegate once, so a handler unsubscribed
            // between the check and the call cannot cause a null dereference.
            CalculateProgress?.Invoke(this, e);
        }

        private void OnGenerateProgress(object sender, ProgressEventArgs e)
        {
            GenerateProgress?.Invoke(this, e);
        }

        private void OnUploadProgress(object sender, ProgressEventArgs e)
        {
            UploadProgress?.Invoke(this, e);
        }

        public void Dispose()
        {
            if (m_Project != null)
            {
                // Disposed under the same lock as every other call; a second Dispose is a no-op.
                CoBrickThread.ExecuteWithLock(() => m_Project.Dispose());
                m_Project = null;
            }
        }

        public void AddNode(string aCatalogKey, ushort aNodeId, out GuardedNode aNode)
        {
            // An out parameter cannot be captured by a lambda: the node comes back through a local.
            Node pNode = null;
            CoBrickThread.ExecuteWithLock(() => m_Project.AddNode(aCatalogKey, aNodeId, out pNode));
            // The wrapper is created after ExecuteWithLock returns, outside the locked section,
            // around whatever node the project assigned to pNode.
            aNode = new GuardedNode(pNode);
        }

        public void CloneNode(ushort aSourceNodeId, ushort aNewNodeId, out GuardedNode aNode)
        {
            Node pNode = null;
            // Same local-then-wrap pattern as AddNode: the cloned node is received inside the lock
            // and wrapped after it.
            CoBrickThread.ExecuteWithLock(() => m_Project.CloneNode(aSourceNodeId, aNewNodeId, out pNode));
            aNode = new GuardedNode(pNode);
        }

        public void GetNode(ushort aNodeId, out GuardedNode aNode)
        {
            Node pNode = null;
            CoBrickThread.ExecuteWithLock(() => m_Project.GetNode(aNodeId, out pNode));
            aNode = new GuardedNode(pNode);
        }

        public void DeleteNode(ushort aNodeId)
        {
            CoBrickThread.ExecuteWithLock(() => m_Project.DeleteNode(aNodeId));
        }

        public void ChangeNodeID(ushort aOldNodeId, ushort aNewNodeId)
        {
            CoBrickThread.ExecuteWithLock(() => m_Project.ChangeNodeID(aOldNodeId, aNewNodeId));
        }

        public void Clear()
        {
            CoBrickThread.ExecuteWithLock(() => m_Project.Clear());
        }

        public void Save(bool aOverwrite)
        {
            CoBrickThread.ExecuteWithLock(() => m_Project.Save(aOverwrite));
        }

        public void SetCatalogBasefolder(CatalogKind aKind, string aFolder)
        {
            CoBrickThread.ExecuteWithLock(() => m_Project.SetCatalogBasefolder(aKind, aFolder));
        }

        public void GetProjectInfo(ProjectInfoKind aPrjInfoKind, out object aInfo)
        {
            object variant = null;
            // The finally block copies variant on every path. Because out is passed by reference,
            // the caller's variable holds the value the project set, or null if it set none, even
            // when the locked call throws.
            try
            {
                CoBrickThread.ExecuteWithLock(() => m_Project.GetProjectInfo(aPrjInfoKind, out variant));
            }
            finally
            {
                aInfo = variant;
            }
        }

        public void SetProjectInfo(ProjectInfoKind aPrjInfoKind, object aInfo)
        {
            CoBrickThread.ExecuteWithLock(() => m_Project.SetProjectInfo(aPrjInfoKind, aInfo));
        }

        public void Calculate(CalculateRule aRule, out ErrorList aErrors)
        {
            ErrorList variant = null;
            try
            {
                // Same try/finally pattern as GetProjectInfo: the caller receives the error list
                // the project produced, or null, whether or not the call throws.
                CoBrickThread.ExecuteWithLock(() => m_Project.Calculate(aRule, out variant));
            }
            finally
            {
                aErrors = variant;
            }
        }

        public void Generate(string aFilenamePath, GenerateRule aRule, out ErrorList aErrors)
        {
            ErrorList variant = null;
            try
            {
                // Progress raised during generation reaches subscribers through
                // OnGenerateProgress, with this wrapper as sender.
                CoBrickThread.ExecuteWithLock(() => m_Project.Generate(aFilenamePath, aRule, out variant));
            }
            finally
            {
                aErrors = variant;
            }
        }

        public void Upload(CatalogKeyToNodeId[] aKeys, string aFilenamePath, UploadRule aRule, out ErrorList aErrors)
        {
            ErrorList variant = null;
            try
            {
                // aKeys and aFilenamePath are captured by the lambda and passed to the project
                // unchanged.
                CoBrickThread.ExecuteWithLock(() => m_Project.Upload(aKeys, aFilenamePath, aRule, out variant));
            }
            finally
            {
                aErrors = variant;
            }
        }
    }
}
