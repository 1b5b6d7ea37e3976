using System.Runtime.InteropServices;
using Belrilor.BrickInterop.CanOpen.Internal;

namespace Belrilor.BrickInterop.CanOpen
{
    internal partial class StructMarshaler
    {
        /// <summary>
        /// Creates a one-dimensional byte SAFEARRAY in one block of unmanaged memory, header and
        /// data together, and copies the bytes into it; the source buffer may be freed afterwards.
        /// The array is released with Marshal.FreeHGlobal on *dataArray.
        /// </summary>
        public static unsafe void BytesToSafeArray(byte* data, tagSAFEARRAY** dataArray, int numBytes)
        {
            int headerSize = sizeof(tagSAFEARRAY);
            tagSAFEARRAY* array = (tagSAFEARRAY*)Marshal.AllocHGlobal(headerSize + numBytes).ToPointer();
            array->cDims = 1;
            array->fFeatures = 0;
            array->cbElements = 1;
            array->cLocks = 0;
            array->pvData = (byte*)array + headerSize;
            array->rgsabound.cElements = (uint)numBytes;
            array->rgsabound.lLbound = 0;
            byte* target = (byte*)array->pvData;
            for (int i = 0; i < numBytes; i++)
            {
                target[i] = data[i];
            }
            *dataArray = array;
        }
    }
}
