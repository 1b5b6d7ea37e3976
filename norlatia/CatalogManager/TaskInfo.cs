/*
 * Carries catalog error details. Two small classes record non-fatal problems, each tied to a
 * device key or a system path, with its cause and a CatalogMinorErrorCode. CatalogException
 * reports failures by a Code value, and its Message is that code's name, so the inner exception's
 * text is reachable only through InnerException.
 */
using System;

namespace norlatia.CatalogManager
{

    public class DeviceMinorErrorInfo : CatalogMinorErrorInfo
    {
        public string m_Key;
        public Exception m_Exception;
        public CatalogMinorErrorCode m_Code;

        /// <summary>
        /// Info returns the device key here, while the same property on SystemMinorErrorInfo
        /// returns a path.
        /// </summary>
        public string Info
        {
            get
            {
                return m_Key;
            }
        }

        public DeviceMinorErrorInfo(string pKey, Exception pException, CatalogMinorErrorCode pCode)
        {
            m_Key = pKey;
            m_Exception = pException;
            m_Code = pCode;
        }
    }

    public class SystemMinorErrorInfo : CatalogMinorErrorInfo
    {
        public string m_Path;
        public Exception m_Exception;
        public CatalogMinorErrorCode m_Code;

        public string Info
        {
            get
            {
                return m_Path;
            }
        }

        public SystemMinorErrorInfo(string pPath, Exception pException, CatalogMinorErrorCode pCode)
        {
            m_Path = pPath;
            m_Exception = pException;
            m_Code = pCode;
        }
    }

    public class CatalogException : ApplicationException
    {
        // A set of constants which describe the possible outcomes
        // of the operations in which this exception may be thrown
        public enum Code
        {
            /// <summary>
            /// Only ZeroLength has an explicit value and the rest count up from it, so
            /// CleanGhostEntry is 1 and CorruptModule is 18.
            /// </summary>
            ZeroLength = 0,
            CleanGhostEntry,
            CleanErrorXDS,
            AddDevice,
            FileMissing,
            RetrieveInfo,
            KeyExists,
            ExportedFileMissing,
            RemoveDeviceFromInternalList,
            SaveBitmap,
            SaveImageList,
            SaveImageListAndDeleteBitmap,
            RemoveBitmap,
            ComException,
            NotWritable,
            Unknown,
            CorruptOldCatalog,
            Exception,
            CorruptModule
        }

        // A field to store the error number
        private Code m_Errno;
        protected string m_AdditionalInfo;

        // A property to access the error number
        public Code _eErrno
        {
            get { return m_Errno; }
        }

        public CatalogException(Code errno)
        {
            m_Errno = errno;
        }

        /// <summary>
        /// innerException must not be null, since its Message is read before the body runs.
        /// Overloads are chosen by static type, so a COMException held in an Exception variable
        /// lands here and gets Code.Exception rather than Code.ComException.
        /// </summary>
        public CatalogException(Exception innerException) : base(innerException.Message, innerException)
        {
            m_Errno = Code.Exception;
        }

        public CatalogException(System.Runtime.InteropServices.COMException comException)
            : base(comException.Message, comException)
        {
            m_Errno = Code.ComException;
        }

        public CatalogException(Code errno, Exception innerException) : base(innerException.Message, innerException)
        {
            m_Errno = errno;
        }

        /// <summary>
        /// Replaces the base text with the code's name, so Code.KeyExists yields "KeyExists" even
        /// when an inner message was passed to the base constructor.
        /// </summary>
        public override string Message
        {
            get
            {
                return m_Errno.ToString();
            }
        }

        /// <summary>
        /// Works like the two-argument form but also keeps pAdditionalInfo for derived classes, and
        /// innerException must still be non-null.
        /// </summary>
        public CatalogException(Code errno, string pAdditionalInfo, Exception innerException)
            : base(innerException.Message, innerException)
        {
            m_Errno = errno;
            m_AdditionalInfo = pAdditionalInfo;
        }
    }
}
