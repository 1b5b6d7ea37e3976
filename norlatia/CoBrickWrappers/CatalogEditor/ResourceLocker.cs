/*
 * Uses a named system semaphore with 128 slots as a cross-process lock counter: Lock takes one
 * slot, Release returns it and closes the handle, and IsResourceFree checks whether any other
 * holder still has a slot. Lock must come first; until it succeeds, Release does nothing and
 * IsResourceFree reports false.
 */
using System;
using System.Threading;

namespace norlatia.CoBrickWrappers.CatalogEditor
{
    public class ResourceLocker
    {
        Semaphore m_CatalogLock = null;
        string m_MutexName = null;
        public ResourceLocker(string pMutexName)
        {
            m_MutexName = pMutexName;
        }

        public void Lock()
        {
            bool bCreatedNew;
            try
            {
                m_CatalogLock = new Semaphore(128, 128, m_MutexName, out bCreatedNew);
                m_CatalogLock.WaitOne();
            }
            catch (Exception e)
            {
                m_CatalogLock = null;
            }
        }

        public void Release()
        {
            if (m_CatalogLock != null)
            {
                try
                {
                    m_CatalogLock.Release();
                }
                catch (SemaphoreFullException)
                { }

                m_CatalogLock.Close();
                m_CatalogLock = null;
            }
        }

       [System.Diagnostics.DebuggerNonUserCode]
        public bool IsResourceFree()
        {
            if (m_CatalogLock == null)
                return false;
            try
            {
                // With only this holder the count is 127, so adding 2 exceeds 128 and throws,
                // meaning the resource is free; with another holder the count is 126, it reaches
                // 128, and the two waits restore it.
                m_CatalogLock.Release(2);
            }
            catch (SemaphoreFullException) //if it was not possible to release 2 locks, there are no other locks
            {
                return true;
            }
            m_CatalogLock.WaitOne();
            m_CatalogLock.WaitOne();
            return false;
        }
    }
}
