/*
 * Sends a driver I/O control request through an IDeviceAdapter and turns the reply bytes into an
 * IDriverApiData object. DeserializableIoctl.Get allocates an unmanaged output buffer and calls
 * IoControl. When the adapter reports ERROR_INSUFFICIENT_BUFFER, Get doubles the buffer and tries
 * again. On success it copies the buffer into a MemoryStream that Retrieve hands to Deserialize.
 * The two subclasses fill the shared protected input pointer and size before calling Get. The
 * fixed-input variant marshals a struct of type T into a buffer allocated once. The serializable
 * variant serializes an IDriverApiData into a new buffer on each call and frees it after the call.
 */
using System;
using System.Runtime.InteropServices;
using TbtDeviceAdapter;
using System.IO;

namespace tbt_drivers_api
{
    /// <summary>
    /// Binds one adapter to one IOCTL code. In this base class the input pointer and size stay
    /// zero, so requests are sent with no input unless a subclass sets them.
    /// </summary>
    class DeserializableIoctl
    {

        /// <summary>
        /// Shared with subclasses, which must set this pointer and the size below before Get runs.
        /// Get only reads them.
        /// </summary>
        protected IntPtr m_rawInputBuffer = IntPtr.Zero;
        protected Int32 m_inputBufferSize = 0;
        /// <summary>
        /// Current output size. A doubled value is kept in this field, so later calls start at the
        /// larger size.
        /// </summary>
        Int32 m_outputBufferSize = 0;

        IDeviceAdapter m_adapter;
        IoctlCode m_ioctlCode;

        public DeserializableIoctl(IDeviceAdapter deviceAdapter, IoctlCode ioctlCode, Int32 initialOutputBufferSize)
        {
            m_adapter = deviceAdapter;
            m_ioctlCode = ioctlCode;
            m_outputBufferSize = initialOutputBufferSize;
        }

        /// <summary>
        /// The result is false when no reply was obtained. Otherwise it is whatever Deserialize
        /// reports. The data reference itself is not replaced.
        /// </summary>
        public bool Retrieve(ref IDriverApiData data, Int32 retries = 10)
        {
            DriverApiInputStream inputStream = Get(retries);
            if (inputStream == null)
            {
                return false;
            }
            return data.Deserialize(inputStream);
        }

        protected DriverApiInputStream Get(Int32 retries)
        {
            if (m_adapter == null)
            {
                return null;
            }

            // Each attempt allocates a new output buffer. A retries value of 0 or less makes no
            // call and returns null. With an initial size of 256 and 10 retries, the attempts use
            // 256, 512, and so on up to 131072 bytes.
            for (Int32 i = 0; i < retries; ++i)
            {
                IntPtr rawOutputBuffer = Marshal.AllocHGlobal(m_outputBufferSize);
                if (m_adapter.IoControl(m_ioctlCode, m_rawInputBuffer, (uint)m_inputBufferSize, rawOutputBuffer, (uint)m_outputBufferSize, false) == false)
                {
                    // Only the insufficient-buffer error leads to a retry. Any other failure frees
                    // the buffer and ends with null at once.
                    if (m_adapter.GetLastError() == unchecked((int)DeviceAdapter.Error.ERROR_INSUFFICIENT_BUFFER))
                    {
                        //Need to see how much space we really need.
                        Marshal.FreeHGlobal(rawOutputBuffer);
                        m_outputBufferSize = m_outputBufferSize * 2; // heuristic
                        continue;
                    }
                    else
                    {
                        Marshal.FreeHGlobal(rawOutputBuffer);
                        return null;
                    }
                }

                // The whole buffer is copied, not only the bytes the driver filled, because no
                // returned byte count is available here.
                byte[] data = new byte[m_outputBufferSize];
                Marshal.Copy(rawOutputBuffer, data, 0, m_outputBufferSize);
                Marshal.FreeHGlobal(rawOutputBuffer);
                return new DriverApiInputStream(new MemoryStream(data));
            }

            // Reached only when every attempt failed with the insufficient-buffer error.
            return null;
        }
    }

    /// <summary>
    /// The input buffer is sized with Marshal.SizeOf&lt;T&gt; once in the constructor and reused.
    /// Each Retrieve overwrites it with the new input value.
    /// </summary>
    class DeserializableFixedInputIoctl<T> : DeserializableIoctl
    {
        public DeserializableFixedInputIoctl(IDeviceAdapter deviceAdapter, IoctlCode ioctlCode, Int32 initialOutputBufferSize)
            : base(deviceAdapter, ioctlCode, initialOutputBufferSize)
        {
            m_inputBufferSize = Marshal.SizeOf<T>();
            m_rawInputBuffer = Marshal.AllocHGlobal(m_inputBufferSize);
        }

        /// <summary>
        /// The unmanaged input buffer is released only here, when the garbage collector finalizes
        /// the object.
        /// </summary>
        ~DeserializableFixedInputIoctl()
        {
            Marshal.FreeHGlobal(m_rawInputBuffer);
        }

        public bool Retrieve(T inputData, ref IDriverApiData outputData, Int32 retries = 10)
        {
            // Passing false means the old buffer contents are overwritten without first freeing
            // any memory that an earlier marshalled T may have allocated.
            Marshal.StructureToPtr(inputData, m_rawInputBuffer, false);
            DriverApiInputStream inputStream = Get(retries);
            if (inputStream == null)
            {
                return false;
            }
            return outputData.Deserialize(inputStream);
        }
    }

    /// <summary>
    /// Builds the request input by serializing an IDriverApiData into a managed array, then copies
    /// the bytes that were written into unmanaged memory.
    /// </summary>
    class DeserializableSerializableIoctl : DeserializableIoctl
    {
        
        /// <summary>
        /// Size of the managed scratch array. It is doubled on each failed Serialize and kept for
        /// later calls.
        /// </summary>
        Int32 m_initialInputBufferSize = 0;

        public DeserializableSerializableIoctl(IDeviceAdapter deviceAdapter, IoctlCode ioctlCode,
            Int32 initialOutputBufferSize, Int32 initialInputBufferSize)
            : base(deviceAdapter, ioctlCode, initialOutputBufferSize)
        {
            // A zero or negative size is raised to 1 so that doubling can grow it: 1, 2, 4, 8 and
            // so on.
            if (initialInputBufferSize <= 0)
            {
                initialInputBufferSize = 1;
            }
            m_initialInputBufferSize = initialInputBufferSize;
        }

        public bool Retrieve(IDriverApiData inputData, ref IDriverApiData outputData, Int32 retries = 10)
        {
            // Serialization always gets 10 attempts, whatever retries says. Starting from 1 byte,
            // the last attempt uses 512 bytes.
            if (!SerializeInput(inputData, 10))
            {
                return false;
            }

            DriverApiInputStream inputStream = Get(retries);
            // The input made for this call is freed once the driver has answered.
            Marshal.FreeHGlobal(m_rawInputBuffer);
            // Zeroing the field keeps a freed pointer out of it. The next SerializeInput allocates
            // a fresh buffer.
            m_rawInputBuffer = IntPtr.Zero;
            if (inputStream == null)
            {
                return false;
            }
            return outputData.Deserialize(inputStream);
        }

        protected bool SerializeInput(IDriverApiData inputData, Int32 retries)
        {
            for (Int32 i = 0; i < retries; ++i)
            {
                // A new array is made for each attempt. A MemoryStream built on an array has a
                // fixed capacity, and when Serialize returns false the array size is doubled.
                byte[] data = new byte[m_initialInputBufferSize];
                DriverApiOutputStream outputStream = new DriverApiOutputStream(new MemoryStream(data));
                if (inputData.Serialize(outputStream) == false)
                {
                    m_initialInputBufferSize = m_initialInputBufferSize * 2;
                    continue;
                }

                // Only the bytes actually written, as reported by GetLength, become the input
                // length and are copied. The unused tail of the array is not copied.
                m_inputBufferSize = (Int32)outputStream.GetLength();
                m_rawInputBuffer = Marshal.AllocHGlobal(m_inputBufferSize);
                Marshal.Copy(data, 0, m_rawInputBuffer, (Int32)outputStream.GetLength());
                return true;
            }

            return false;
        }
    }
}
