/*
 * Copies structures to and from byte arrays through a temporary unmanaged buffer sized by the
 * marshalled layout of T, which is freed after each copy.
 */
using System;
using System.Runtime.InteropServices;

namespace tbt_drivers_api_7_6
{
    internal static class Convert
    {
        public static T ByteArrayToStructure<T>(byte[] arr)
        {
            int length = Marshal.SizeOf<T>();
            IntPtr ptr = Marshal.AllocHGlobal(length);
            try
            {
                // Exactly the marshalled size is copied, so an array shorter than that makes
                // Marshal.Copy throw, and extra trailing bytes are ignored.
                Marshal.Copy(arr, 0, ptr, length);
                return Marshal.PtrToStructure<T>(ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        public static byte[] StructureToByteArray<T>(T obj)
        {
            // The result length is the marshalled size, which can differ from the managed size.
            int length = Marshal.SizeOf<T>();
            byte[] arr = new byte[length];
            IntPtr ptr = Marshal.AllocHGlobal(length);
            // The allocation is new, so nothing in it is destroyed before writing the struct.
            Marshal.StructureToPtr(obj, ptr, false);
            Marshal.Copy(ptr, arr, 0, length);
            Marshal.FreeHGlobal(ptr);
            return arr;
        }
    }
}
