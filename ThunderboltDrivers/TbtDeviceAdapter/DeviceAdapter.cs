namespace TbtDeviceAdapter
{
    public static class DeviceAdapter
    {
        /// <summary>
        /// Windows error codes that GetLastError can report.
        /// </summary>
        public enum Error : uint
        {
            ERROR_INSUFFICIENT_BUFFER = 122
        }
    }
}
