using System.Collections.Generic;

namespace TbtDeviceAdapter
{
    public interface IDeviceAdaptersFactory
    {
        /// <summary>
        /// The present devices of the factory's interface whose path contains filter; an empty
        /// filter takes them all.
        /// </summary>
        List<IDeviceAdapter> GetDeviceAdapters(string filter);

        IDeviceAdapter CreateAdapter(string path, string name, string location);
    }
}
