/*
 * Serves as the base for requests whose reply is a stream whose header reports how many bytes are
 * present and how many did not fit. Subclasses supply the control code at construction and call
 * RetrieveBuffer with their marshalled input. It opens the adapter and repeats the control call
 * with larger output buffers until nothing is missing. After a successful open, it closes the
 * adapter on every exit.
 */
using drivers_debug_api;
using System;
using System.Runtime.InteropServices;
using tbt_drivers_api;

namespace ThunderboltVisualScrutinizer
{
    public class GetOutputStreamBaseIoctl
    {
        protected TbtDeviceAdapter.IDeviceAdapter m_adapter;
        protected TbtIoctlCode m_ioctlCode;

        public GetOutputStreamBaseIoctl(TbtDeviceAdapter.IDeviceAdapter adapter, TbtIoctlCode ioctlCode)
        {
            m_adapter = adapter;
            m_ioctlCode = ioctlCode;
        }

        protected byte[] RetrieveBuffer(IntPtr inputBuffer, int inputBufferSize, int rawOutputBufferSize)
        {
            if (m_adapter.Open() != TbtDeviceAdapter.IDeviceAdapter.ResultCodes.ResultCodesOk)
            {
                return new byte[0];
            }

            while (true) //retry until there is a guarantee the full unsolicited chunk is read
            {
                IntPtr rawOutputBuffer = Marshal.AllocHGlobal(rawOutputBufferSize);

                if (!m_adapter.IoControl(m_ioctlCode, inputBuffer, (uint)inputBufferSize,
                                         rawOutputBuffer, (uint)rawOutputBufferSize, false))
                {
                    Marshal.FreeHGlobal(rawOutputBuffer);
                    m_adapter.Close();
                    return new byte[0];
                }

                IOCTL_OUTPUT_STREAM_DATA outputBuffer =
                    (IOCTL_OUTPUT_STREAM_DATA)Marshal.PtrToStructure(rawOutputBuffer, typeof(IOCTL_OUTPUT_STREAM_DATA));
                // A reply is complete only when nothing is missing; the payload starts right after
                // the header and is actualLength bytes long.
                if (outputBuffer.header.bytesMissing == 0)
                {
                    int outputHeaderSize = Marshal.SizeOf(new IOCTL_OUTPUT_STREAM_DATA_HEADER());
                    byte[] buffer = new byte[outputBuffer.header.actualLength];
                    Marshal.Copy(rawOutputBuffer + outputHeaderSize, buffer, 0, (int)outputBuffer.header.actualLength);
                    Marshal.FreeHGlobal(rawOutputBuffer);
                    m_adapter.Close();
                    return buffer;
                }
                else
                {
                    Marshal.FreeHGlobal(rawOutputBuffer);
                    // The buffer grows by twice the shortfall, so a 512-byte buffer missing 100
                    // bytes is retried at 712. The same input buffer is reused on each retry, so
                    // callers must keep it allocated until this returns.
                    rawOutputBufferSize += (int)outputBuffer.header.bytesMissing * 2;
                }
            }
        }
    }
}
