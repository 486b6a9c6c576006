/*
 * Abstracts a parameterless request that returns object info descriptions as raw bytes.
 */
namespace ThunderboltVisualScrutinizer
{
    public interface IGetObjectsInfoDescriptionsIoctl
    {
        byte[] Get();
    }
}
