namespace ThunderboltVisualScrutinizer
{
    /// <summary>
    /// Creates ioctl objects for one debug interface version. The creators for tree-description and
    /// extended calls may return null when the version lacks them.
    /// Makes the request objects for one driver interface version, so callers don't depend on the
    /// struct layouts of a given version.
    /// </summary>
    public interface IDebugIoctlsFactory
    {
        /// <summary>
        /// Releases the session that the factory's enable step set up, if there is one.
        /// </summary>
        void Uninit();

        /// <summary>
        /// These three take a position in the driver stack; the Ex and tree creators take none.
        /// </summary>
        IGetObjectsInfoDescriptionsIoctl CreateGetObjectsInfoDescriptionIoctl(uint driverPosition);
        IGetObjectInfoIoctl CreateGetObjectInfoIoctl(uint driverPosition);
        IResetObjectInfoIoctl CreateResetObjectInfoIoctl(uint driverPosition);

        /// <summary>
        /// Only some interface versions define the tree and Ex requests; the 4.x structs are the
        /// ones that carry them.
        /// </summary>
        IGetObjectsTreeDescriptionsIoctl CreateGetObjectsTreeDescriptionsIoctl();

        IGetObjectInfoIoctlEx CreateGetObjectInfoExIoctl();
        IResetObjectInfoExIoctl CreateResetObjectInfoExIoctl();
    }

}
