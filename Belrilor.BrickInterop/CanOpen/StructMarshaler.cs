/*
 * Static helpers that convert between managed values and COM-style native forms. Strings go to and
 * from BSTR pointers, an ObjectIndex is packed into a SAFEARRAY of bytes, and bools go to and from
 * 16-bit VARIANT_BOOL values. The private constructor keeps the class from being instantiated.
 */
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;
using System;
using Belrilor.BrickInterop.CanOpen.Internal;

namespace Belrilor.BrickInterop.CanOpen
{
    internal partial class StructMarshaler
    {
        private StructMarshaler()
        { }

        public static unsafe char* ManagedToNative(string @string)
        {
            // StringToBSTR allocates a new BSTR that the caller owns and must free. A null string
            // yields a null pointer.
            return (char*)Marshal.StringToBSTR(@string).ToPointer();
        }

        public static unsafe void ManagedToNative(ObjectIndex mstruct, tagSAFEARRAY** dataArray)
        {
            // The ObjectIndex is copied into an 8-byte unmanaged tagObject block, handed to
            // BytesToSafeArray, and the block is freed as soon as that call returns.
            uint numBytes = 8;
            tagObject* dataPtr = (tagObject*)Marshal.AllocHGlobal((int)numBytes).ToPointer();
            dataPtr->dwMainIndex = mstruct.dwMainIndex;
            dataPtr->dwSubIndex = mstruct.dwSubIndex;
            BytesToSafeArray((byte*)dataPtr, dataArray, (int)numBytes);
            Marshal.FreeHGlobal((IntPtr)dataPtr);
        }

        public static unsafe string NativeToManaged(char* bstrString)
        {
            // The String(char*) constructor reads up to the first null character; it does not use
            // the BSTR length prefix.
            return new String(bstrString);
        }

        /// <summary>
        /// Any nonzero value, including VARIANT_TRUE (-1) and 1, maps to true; only 0 maps to
        /// false.
        /// </summary>
        [return:MarshalAs(UnmanagedType.U1)]
        public static bool VariantBoolToManagedBool(short value)
        {
            return (value != 0);
        }

        public static short ManagedBoolToVariantBool([MarshalAs(UnmanagedType.U1)] bool value)
        {
            // True is written as 1 rather than -1; VariantBoolToManagedBool still reads either
            // value back as true.
            return (short)(value == true ? 1 : 0);
        }
    }
}
