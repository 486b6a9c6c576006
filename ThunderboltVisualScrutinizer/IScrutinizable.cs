/*
 * Contract for a disposable source that reports its capabilities, object info reflections and
 * objects tree, and saves all views to a path.
 */
using System;
using System.Collections.Generic;

namespace ThunderboltVisualScrutinizer
{
    public interface IScrutinizable : IDisposable
    {
        List<IScrutinizableTypes> GetCapabilities();

        void SaveAllViews(string path);

        List<ObjectInfoReflection> GetObjectInfoReflections();

        ObjectTreeNodeObject GetObjectsTree();
    }
}
