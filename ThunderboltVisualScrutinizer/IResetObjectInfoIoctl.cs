/*
 * Abstracts resetting object info addressed by a route of 64-bit ids.
 */
using System.Collections.Generic;

namespace ThunderboltVisualScrutinizer
{
    public interface IResetObjectInfoIoctl
    {
        void Set(List<ulong> route);
    }
}
