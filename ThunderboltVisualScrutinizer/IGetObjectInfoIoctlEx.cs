/*
 * Runs the same route query, plus a flag choosing whether sub-infos are retrieved.
 */
using System.Collections.Generic;

namespace ThunderboltVisualScrutinizer
{
    public interface IGetObjectInfoIoctlEx
    {
        byte[] Get(List<ulong> route, bool retrieveSubInfos);
    }
}
