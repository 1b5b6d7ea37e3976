using Microsoft.VisualBasic.Logging;
using System;
using System.Diagnostics;

namespace norlatia.Exceptions
{
    public class ExceptionLogger
    {
        /// <summary>
        /// One Log instance shared by every caller; its file writer is set up on first use only, so
        /// the log folder must be known by the first write.
        /// </summary>
        private static Log m_Log = new Log();
        private static bool m_Init = false;

        /// <summary>
        /// Daily schedule gives one NORLATIA file per day in the configured log folder; Location must
        /// be Custom for CustomLocation to take effect.
        /// </summary>
        private static void Initialize()
        {
            FileLogTraceListener DefWriter = m_Log.DefaultFileLogWriter;

            DefWriter.AutoFlush = true;
            DefWriter.BaseFileName = "NORLATIA";
            DefWriter.LogFileCreationSchedule = LogFileCreationScheduleOption.Daily;
            // The writer does not make the folder itself on every platform.
            System.IO.Directory.CreateDirectory(Misc.NORLATIAConfig.p_LogFolder);
            DefWriter.CustomLocation = Misc.NORLATIAConfig.p_LogFolder;
            DefWriter.Location = LogFileLocation.Custom;
            DefWriter.TraceOutputOptions = TraceOptions.DateTime | TraceOptions.Timestamp | TraceOptions.Callstack;
        }

        public static void WriteException(Exception exception)
        {
            // Lazy setup with no lock; two first calls at once can both run Initialize.
            if (!m_Init)
            {
                Initialize();
                m_Init = true;
            }
            m_Log.WriteException(exception);
            // Flush after each entry so the record reaches disk even if the process ends right
            // after.
            m_Log.DefaultFileLogWriter.Flush();
        }

        public static void WriteEntry(string message, TraceEventType pSeverity, int ID)
        {
            if (!m_Init)
            {
                Initialize();
                m_Init = true;
            }
            m_Log.WriteEntry(message, pSeverity, ID);
            m_Log.DefaultFileLogWriter.Flush();
        }

        /// <summary>
        /// Writes an exception to the NorlaTia log.
        /// </summary>
        /// <param name="severity">Severity - use Error or Critical</param>
        /// <param name="id">Event id. Use ID of form i002xxx</param>
        public static void WriteException(Exception ex, TraceEventType severity, string additionalInfo, int id)
        {
            if (!m_Init)
            {
                Initialize();
                m_Init = true;
            }
            m_Log.WriteException(ex, severity, additionalInfo, id);
            m_Log.DefaultFileLogWriter.Flush();
        }
    }
}
