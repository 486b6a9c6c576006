/*
 * Abstracts resetting object info at a route, optionally including its sub-infos.
 */
using System.Collections.Generic;

namespace ThunderboltVisualScrutinizer
{
    public interface IResetObjectInfoExIoctl
    {
        void Set(List<ulong> route, bool resetSubInfos);
    }
}
