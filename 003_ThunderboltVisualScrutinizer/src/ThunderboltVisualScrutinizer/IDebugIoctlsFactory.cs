namespace ThunderboltVisualScrutinizer
{
    /// <summary>
    /// Creates ioctl objects for one debug interface version. The creators for tree-description and
    /// extended calls may return null when the version lacks them.
    /// </summary>
    public interface IDebugIoctlsFactory
    {
        /// <summary>
        /// Releases the session that the factory's enable step set up, if there is one.
        /// </summary>
        void Uninit();
        IGetObjectsInfoDescriptionsIoctl CreateGetObjectsInfoDescriptionIoctl(uint driverPosition);
        IGetObjectInfoIoctl CreateGetObjectInfoIoctl(uint driverPosition);
        IResetObjectInfoIoctl CreateResetObjectInfoIoctl(uint driverPosition);
        IGetObjectsTreeDescriptionsIoctl CreateGetObjectsTreeDescriptionsIoctl();
        IGetObjectInfoIoctlEx CreateGetObjectInfoExIoctl();
        IResetObjectInfoExIoctl CreateResetObjectInfoExIoctl();
    }

}
