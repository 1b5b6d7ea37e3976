using System;
using System.Threading;

using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.ThreadGuarding
{
    /// <summary>
    /// Runs every submitted ProcessFunc on one dedicated thread; callers block until it finishes
    /// and get any exception rethrown.
    /// </summary>
    public static class CoBrickThread
    {
        private static Thread m_Thread;
        private static ProcessFunc m_Proc;
        private static AutoResetEvent m_EventIn = new AutoResetEvent(false);
        private static AutoResetEvent m_EventOut = new AutoResetEvent(false);
        private static Object m_Exception;
        private static Object m_Lock = new Object();
        private static Boolean m_Init = false;


        private static Object m_pProcessLock = new Object();

        /// <summary>
        /// Must be called when thread _must_ enter apartment - NOT MULTITHREADED since there's nowhere
        /// where a thread would be tested if it exists...
        /// </summary>
        public static void InitCoBrickThread()
        {
            // No lock; two first callers at once could start two threads.
            if (!m_Init)
            {
                m_Thread = new Thread(Loop);

                // In case thread didn't stop, let it die gracefully after its finished its heavy process!
                m_Thread.IsBackground = true;
                m_Thread.Start();

                // Waits until the worker reaches Idle so the first ExecuteWithLock cannot signal
                // before it is listening.
                m_EventOut.WaitOne();
                m_Init = true;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private static void Loop()
        {
            while (true) // infinite. We don't care about killing it since GC should take care whenever program closes.
            {
                Idle();

                try
                {
                    // Write thread our usual process
                    if (m_Proc == null)
                    {
                        throw new NullReferenceException();
                    }
                    m_Proc();
                }
                catch (Exception e)
                {
                    // Stored for the caller to rethrow; the worker keeps looping.
                    Thread.VolatileWrite( ref m_Exception, e ); // make sure it's visible...
                } // yank the exception from the thread; volatile write instead of Volatile.Write() to save framework version confusion
            } // Make next task
        }

        private static void Idle()
        {
            // Signals completion of the previous job, then waits for the next one.
            m_EventOut.Set();
            m_EventIn.WaitOne();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public static void ExecuteWithLock(ProcessFunc proc)
        {
            // We voluntarily give up concurrency..
            lock (m_Lock)
            {
                m_Proc = proc;
                // Reset clears any stale signal so WaitOne waits for this job's completion.
                m_EventOut.Reset();
                m_Exception = null;
                m_EventIn.Set();
                m_EventOut.WaitOne();
                if (m_Exception != null)
                {
                    throw (m_Exception as Exception);
                }
            }
        }
    }
}
