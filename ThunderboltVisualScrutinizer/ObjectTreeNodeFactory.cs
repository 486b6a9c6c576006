/*
 * Turns one description line into a tree node. The node type comes from the first tag matched,
 * checked in the order [Object], [Info], [SubInfo], so a line containing both [Object] and [Info]
 * becomes an Object node.
 */
using drivers_debug_api;
using System;
using System.Linq;

namespace ThunderboltVisualScrutinizer
{
    public class ObjectTreeNodeFactory
    {
        private ObjectInfoReflectionFactory m_objectInfoReflectionFactory;

        public ObjectTreeNodeFactory(ObjectInfoReflectionFactory objectInfoReflectionFactory)
        {
            m_objectInfoReflectionFactory = objectInfoReflectionFactory;
        }

        public ObjectTreeNode CreateNode(string description)
        {
            ObjectTreeNode node = null;
            if (description.Contains("[Object]"))
            {
                node = new ObjectTreeNodeObject(m_objectInfoReflectionFactory);
            }
            else if (description.Contains("[Info]"))
            {
                node = new ObjectTreeNodeInfo(m_objectInfoReflectionFactory);
            }
            else if (description.Contains("[SubInfo]"))
            {
                node = new ObjectTreeNodeSubInfo(m_objectInfoReflectionFactory);
            }

            // A line with no known tag, or one that Init rejects, yields null, and
            // ObjectTreeFactory leaves it out of the tree.
            if (node != null && node.Init(description))
            {
                return node;
            }
            return null;
        }
    }
}
