/*
 * Turns the driver's scrutinizer on or off through the IOCTL_ENABLE_SCRUTINIZER request, using
 * drivers_debug_api_2_0 structs. Both methods marshal an input struct holding a token, an enable
 * flag and m_version into unmanaged memory. They send it with an output buffer sized to the output
 * struct, then free both buffers before returning. Enable reports the token the driver hands back,
 * while Disable discards the output.
 */
using System;
using drivers_debug_api_2_0;
using System.Runtime.InteropServices;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public class EnableScrutinizerIoctl_2_0
    {
        IDeviceAdapter m_adapter;
        SCRUTINIZER_VERSION m_version;

        public EnableScrutinizerIoctl_2_0(IDeviceAdapter adapter, SCRUTINIZER_VERSION version)
        {
            m_adapter = adapter;
            m_version = version;
        }

        /// <summary>
        /// Returns false if the request fails and leaves token unchanged in that case. On success,
        /// token is overwritten with the driver's token.
        /// </summary>
        public bool Enable(UInt64 applicationToken, ref UInt64 token)
        {
            int len = Marshal.SizeOf(typeof(IOCTL_ENABLE_SCRUTINIZER_OUTPUT));
            IntPtr bufferOut = Marshal.AllocHGlobal(len);

            IOCTL_ENABLE_SCRUTINIZER_INPUT enableScrutinizerInput;
            enableScrutinizerInput.token = applicationToken;
            enableScrutinizerInput.enable = 1;
            enableScrutinizerInput.version = m_version;
            int inputBufferlen = Marshal.SizeOf(enableScrutinizerInput);
            IntPtr inputBuffer = Marshal.AllocHGlobal(inputBufferlen);
            // fDeleteOld is false because the block is fresh AllocHGlobal memory that holds no
            // earlier structure to release.
            Marshal.StructureToPtr(enableScrutinizerInput, inputBuffer, false);

            bool bResult = m_adapter.IoControl(DebugIoctlDefs.IOCTL_ENABLE_SCRUTINIZER, inputBuffer, (uint)inputBufferlen,
                                                bufferOut, (uint)len, false);
            // The input block is not needed once IoControl has returned, so it is released before
            // either outcome is handled.
            Marshal.FreeHGlobal(inputBuffer);
            if (!bResult)
            {
                Marshal.FreeHGlobal(bufferOut);
                return false;
            }
            IOCTL_ENABLE_SCRUTINIZER_OUTPUT output = (IOCTL_ENABLE_SCRUTINIZER_OUTPUT)Marshal.PtrToStructure(bufferOut, typeof(IOCTL_ENABLE_SCRUTINIZER_OUTPUT));
            token = output.token;
            Marshal.FreeHGlobal(bufferOut);
            return true;
        }

        public bool Disable(UInt64 token)
        {
            int len = Marshal.SizeOf(typeof(IOCTL_ENABLE_SCRUTINIZER_OUTPUT));
            IntPtr bufferOut = Marshal.AllocHGlobal(len);

            IOCTL_ENABLE_SCRUTINIZER_INPUT enableScrutinizerInput;
            enableScrutinizerInput.token = token;
            // An enable flag of zero, sent with the session token, asks the driver to turn the
            // scrutinizer off.
            enableScrutinizerInput.enable = 0;
            enableScrutinizerInput.version = m_version;
            int inputBufferlen = Marshal.SizeOf(enableScrutinizerInput);
            IntPtr inputBuffer = Marshal.AllocHGlobal(inputBufferlen);
            Marshal.StructureToPtr(enableScrutinizerInput, inputBuffer, false);

            bool bResult = m_adapter.IoControl(DebugIoctlDefs.IOCTL_ENABLE_SCRUTINIZER, inputBuffer, (uint)inputBufferlen,
                                                bufferOut, (uint)len, false);
            Marshal.FreeHGlobal(inputBuffer);
            Marshal.FreeHGlobal(bufferOut);
            if (!bResult)
            {
                return false;
            }
            return true;
        }
    }

}
