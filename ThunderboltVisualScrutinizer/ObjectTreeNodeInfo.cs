/*
 * Tree node for an info entry. After a successful Init it holds an ObjectInfoReflection built from
 * its raw description, and it reports that reflection's importance.
 */
using drivers_debug_api;
using System.Collections.Generic;
using System.IO;

namespace ThunderboltVisualScrutinizer
{
    public class ObjectTreeNodeInfo : ObjectTreeNode
    {
        public List<SerializationType> m_supportedFormats { get; protected set; }

        public uint m_importance { get; protected set; }

        protected ObjectInfoReflectionFactory m_objectInfoReflectionFactory;
        private ObjectInfoReflection m_reflection = null;

        public ObjectTreeNodeInfo(ObjectInfoReflectionFactory objectInfoReflectionFactory) : base("Info")
        {
            m_objectInfoReflectionFactory = objectInfoReflectionFactory;
        }
        /// <summary>
        /// Lets a derived type pass its own type string; the one-argument constructor fixes the
        /// type string to "Info".
        /// </summary>
        public ObjectTreeNodeInfo(ObjectInfoReflectionFactory objectInfoReflectionFactory, string typeString) : base(typeString)
        {
            m_objectInfoReflectionFactory = objectInfoReflectionFactory;
        }


        public override bool Init(string rawDescription)
        {
            if (!base.Init(rawDescription))
            {
                return false;
            }

            // Reached only when the base Init accepts the description; if the base Init fails,
            // m_reflection stays null.
            m_reflection = m_objectInfoReflectionFactory.Create(m_rawDescription);

            return true;
        }

        public ObjectInfoReflection GetObjectInfoReflection()
        {
            return m_reflection;
        }

        public override uint GetImportance()
        {
            if (m_reflection != null)
            {
                return m_reflection.m_description.m_importance;
            }
            // With no reflection, the node reports uint.MaxValue, the largest possible value.
            return uint.MaxValue;
        }

        public override bool HasInfo()
        {
            return true;
        }
    }
}
