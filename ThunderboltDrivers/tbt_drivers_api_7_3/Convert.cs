using System;
using System.Runtime.InteropServices;

namespace tbt_drivers_api_7_3
{
    //
    // Conversion utility API
    //
    internal static class Convert
    {
        //
        // Convert a raw representation to a structure
        //
        public static T ByteArrayToStructure<T>(byte[] arr)
        {
            // The buffer size comes from the marshalled layout of T, not from the array, so
            // exactly that many bytes are taken from the start of arr and any extra bytes are
            // ignored.
            int length = Marshal.SizeOf<T>();
            IntPtr ptr = Marshal.AllocHGlobal(length);
            try
            {
                // Copying to unmanaged memory first lets PtrToStructure apply the marshalling
                // layout of T (packing, inline arrays, strings) to the raw bytes.
                Marshal.Copy(arr, 0, ptr, length);
                return Marshal.PtrToStructure<T>(ptr);
            }
            finally
            {
                // The unmanaged copy is freed here, also when the copy throws, so the returned
                // value must not point back into it.
                Marshal.FreeHGlobal(ptr);
            }
        }

        //
        // Convert a structure to a raw representation
        //
        public static byte[] StructureToByteArray<T>(T obj)
        {
            // The output array always has the marshalled size of T, whatever the managed size of
            // obj is.
            int length = Marshal.SizeOf<T>();
            byte[] arr = new byte[length];
            IntPtr ptr = Marshal.AllocHGlobal(length);
            // The block is fresh, so there is no old structure to destroy before writing.
            Marshal.StructureToPtr(obj, ptr, false);
            Marshal.Copy(ptr, arr, 0, length);
            // The bytes have already been copied out, so freeing the unmanaged block leaves the
            // returned array untouched.
            Marshal.FreeHGlobal(ptr);

            return arr;
        }
    }
}
