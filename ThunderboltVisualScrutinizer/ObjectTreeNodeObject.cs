/*
 * Represents a node of type "Object" that, after the base parsing, asks a factory to build
 * reflection data from the trimmed description. Its importance and its HasInfo result come from
 * that data.
 */
using System;
using System.Collections.Generic;

namespace ThunderboltVisualScrutinizer
{
    public class ObjectTreeNodeObject : ObjectTreeNode
    {
        protected ObjectInfoReflectionFactory m_objectInfoReflectionFactory;
        ObjectInfoReflection m_reflection = null;

        // Object specific attributes
        public List<drivers_debug_api.SerializationType> m_supportedFormats { get; protected set; }
        public uint m_importance { get; protected set; }

        public ObjectTreeNodeObject(ObjectInfoReflectionFactory objectInfoReflectionFactory) : base("Object")
        {
            m_objectInfoReflectionFactory = objectInfoReflectionFactory;
        }
        override public bool Init(string rawDescription)
        {
            if (!base.Init(rawDescription))
                return false;

            // Runs only after the base parse succeeds, so m_rawDescription already has the type
            // prefix cut off.
            m_reflection = m_objectInfoReflectionFactory.Create(m_rawDescription);

            return true;
        }

        public ObjectInfoReflection GetObjectInfoReflection()
        {
            return m_reflection;
        }

        public override uint GetImportance()
        {
            // m_reflection stays null if Init was never called or failed before this step; such
            // nodes sort last.
            if (m_reflection != null)
                return m_reflection.m_description.m_importance;
            else
                return UInt32.MaxValue;
        }
        /// <summary>
        /// True if this node or any node below it has reflection data, so RemoveNonInfoObjects
        /// keeps the path down to any such node.
        /// </summary>
        public override bool HasInfo()
        {
            if (m_reflection != null)
                return true;
            foreach (ObjectTreeNode child in Children)
                if (child.HasInfo())
                    return true;

            return false;
        }
    }
}
