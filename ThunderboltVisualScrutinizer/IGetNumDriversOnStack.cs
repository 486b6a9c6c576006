namespace ThunderboltVisualScrutinizer
{
    /// <summary>
    /// Returns how many drivers share the device stack.
    /// </summary>
    public interface IGetNumDriversOnStack
    {
        uint Get();
    }
}
