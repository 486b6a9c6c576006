namespace ThunderboltVisualScrutinizer
{
    /// <summary>
    /// Reads the driver's last events (debug interface 1.0).
    /// </summary>
    public interface IGetLastEvents
    {
    }
}
