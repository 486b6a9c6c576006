/*
 * Abstracts a parameterless request that returns the objects tree description as raw bytes.
 */
namespace ThunderboltVisualScrutinizer
{
    public interface IGetObjectsTreeDescriptionsIoctl
    {
        byte[] Get();
    }
}
