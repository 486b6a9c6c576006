/*
 * Enables or disables the driver's scrutinizer with one IOCTL_ENABLE_SCRUTINIZER request per call,
 * using drivers_debug_api_3_x structs; DebugIoctlsFactory_4_0 uses it to open and close its
 * session. Each method copies an input struct with a token, an enable flag of 1 or 0 and m_version
 * into unmanaged memory. It passes an output buffer the size of the output struct and frees both
 * buffers before returning. Only Enable reads the output, taking the token from it.
 */
using System;
using drivers_debug_api_3_x;
using System.Runtime.InteropServices;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public class EnableScrutinizerIoctl_3_0
    {
        IDeviceAdapter m_adapter;
        SCRUTINIZER_VERSION m_version;

        public EnableScrutinizerIoctl_3_0(IDeviceAdapter adapter, SCRUTINIZER_VERSION version)
        {
            m_adapter = adapter;
            m_version = version;
        }

        /// <summary>
        /// applicationToken is sent to the driver. token receives the driver's reply and is written
        /// only when the request succeeds.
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
            Marshal.StructureToPtr(enableScrutinizerInput, inputBuffer, false);

            bool bResult = m_adapter.IoControl(DebugIoctlDefs.IOCTL_ENABLE_SCRUTINIZER, inputBuffer, (uint)inputBufferlen,
                                                bufferOut, (uint)len, false);
            Marshal.FreeHGlobal(inputBuffer);
            if (!bResult)
            {
                // On failure the output buffer is never read, so it is freed here before the early
                // return.
                Marshal.FreeHGlobal(bufferOut);
                return false;
            }
            IOCTL_ENABLE_SCRUTINIZER_OUTPUT output = (IOCTL_ENABLE_SCRUTINIZER_OUTPUT)Marshal.PtrToStructure(bufferOut, typeof(IOCTL_ENABLE_SCRUTINIZER_OUTPUT));
            token = output.token;
            Marshal.FreeHGlobal(bufferOut);
            return true;
        }

        /// <summary>
        /// Needs the token the driver issued at enable time. The call requires an output buffer,
        /// but its contents are ignored.
        /// </summary>
        public bool Disable(UInt64 token)
        {
            int len = Marshal.SizeOf(typeof(IOCTL_ENABLE_SCRUTINIZER_OUTPUT));
            IntPtr bufferOut = Marshal.AllocHGlobal(len);

            IOCTL_ENABLE_SCRUTINIZER_INPUT enableScrutinizerInput;
            enableScrutinizerInput.token = token;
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
