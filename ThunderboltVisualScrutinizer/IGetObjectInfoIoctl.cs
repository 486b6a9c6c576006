/*
 * Abstracts an object-info query: a route of 64-bit ids goes in, and raw bytes come out.
 */
using System.Collections.Generic;

namespace ThunderboltVisualScrutinizer
{
    public interface IGetObjectInfoIoctl
    {
        byte[] Get(List<ulong> route);
    }
}
