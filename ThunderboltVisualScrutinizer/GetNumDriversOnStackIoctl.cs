/*
 * Reads how many drivers sit on the device stack with a single control call that sends no input
 * and expects a fixed-size output structure. The adapter stored at construction is used directly,
 * with no open or close around the call.
 */
using drivers_debug_api;
using System;
using System.Runtime.InteropServices;

namespace ThunderboltVisualScrutinizer
{
    public class GetNumDriversOnStackIoctl : IGetNumDriversOnStack
    {
        TbtDeviceAdapter.IDeviceAdapter m_adapter;

        public GetNumDriversOnStackIoctl(TbtDeviceAdapter.IDeviceAdapter adapter)
        {
            m_adapter = adapter;
        }

        public uint Get()
        {
            int outputSize = Marshal.SizeOf<IOCTL_DBG_GET_NUM_DRIVERS_ON_STACK_OUTPUT>();
            IntPtr outputBuffer = Marshal.AllocHGlobal(outputSize);
            if (!m_adapter.IoControl(DebugIoctlDefs.IOCTL_DBG_GET_NUM_DRIVERS_ON_STACK,
                                         System.IntPtr.Zero, 0, outputBuffer, (uint)outputSize, false))
            {
                // A failed call reports zero drivers, so the result looks the same as an empty
                // stack.
                Marshal.FreeHGlobal(outputBuffer);
                return 0;
            }
            IOCTL_DBG_GET_NUM_DRIVERS_ON_STACK_OUTPUT output =
                Marshal.PtrToStructure<IOCTL_DBG_GET_NUM_DRIVERS_ON_STACK_OUTPUT>(outputBuffer);
            Marshal.FreeHGlobal(outputBuffer);

            return output.numDrivers;
        }
    }
}
