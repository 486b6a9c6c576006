/*
 * Builds the object tree for one device. The adapter is opened, a debug ioctl returns a buffer of
 * text descriptions, and the buffer is split into lines. Each line becomes a node through one
 * shared ObjectTreeNodeFactory. A root is then picked, and the remaining nodes are handed to it to
 * gather as children. Create returns null when no root is found, which includes a failed Open and
 * an empty buffer, since both give an empty node list.
 */
using drivers_debug_api;
using System;
using System.Collections.Generic;
using System.Text;
using TbtDeviceAdapter;

namespace ThunderboltVisualScrutinizer
{
    public class ObjectTreeFactory
    {
        private IDeviceAdapter m_adapter;
        private IDebugIoctlsFactory m_debugIoctlsFactory;
        private ObjectTreeNodeFactory m_objectTreeNodeFactory;

        public ObjectTreeFactory(IDeviceAdapter adapter, IDebugIoctlsFactory debugIoctlsFactory, string deviceName, string deviceLocation)
        {
            m_adapter = adapter;
            m_debugIoctlsFactory = debugIoctlsFactory;
            // Every node created later shares this single reflection factory, built here from the
            // device name and location.
            var objectInfoReflectionFactory = new ObjectInfoReflectionFactory(0, deviceName, deviceLocation, debugIoctlsFactory);
            m_objectTreeNodeFactory = new ObjectTreeNodeFactory(objectInfoReflectionFactory);
        }

        public ObjectTreeNodeObject Create()
        {
            var objectTreeDescriptions = GetObjectsTreeDescriptions();
            var objectTreeNodes = ParseObjectsTreeDescriptions(objectTreeDescriptions);
            var objectTreeRoot = FindRoot(objectTreeNodes);
            if (objectTreeRoot == null)
            {
                return objectTreeRoot;
            }
            // The root leaves the list first, so CollectChildren receives only the other nodes.
            objectTreeNodes.Remove(objectTreeRoot);
            objectTreeRoot.CollectChildren(objectTreeNodes);
            return objectTreeRoot;
        }

        private List<string> GetObjectsTreeDescriptions()
        {
            List<string> descriptions = new List<string>();
            // The ioctl is sent only while the adapter is open, and Close runs only when Open
            // succeeded, also when the request or its decoding throws.
            if (m_adapter.Open() == IDeviceAdapter.ResultCodes.ResultCodesOk)
            {
                try
                {
                    var ioctl = m_debugIoctlsFactory.CreateGetObjectsTreeDescriptionsIoctl();
                    if (ioctl != null)
                    {
                        var objectsTreeDescriptionsBufferFromIoctl = ioctl.Get();
                        descriptions = ParseObjectsTreeDescriptionsBuffer(objectsTreeDescriptionsBufferFromIoctl);
                    }
                }
                finally
                {
                    m_adapter.Close();
                }
            }
            return descriptions;
        }

        private List<string> ParseObjectsTreeDescriptionsBuffer(byte[] buffer)
        {
            List<string> descriptions = new List<string>();
            // An empty buffer gives an empty list, and Create then finds no root.
            if (buffer.Length > 0)
            {
                // Encoding.Unicode decodes the bytes as UTF-16 little-endian. At each position
                // "\r\n" is tried before "\r", so "a\r\nb" gives ["a","b"] rather than
                // ["a","","b"]. StringSplitOptions.None keeps empty entries, such as the one after
                // a trailing line ending; CreateNode returns null for those because they hold no
                // tag.
                string[] result = Encoding.Unicode.GetString(buffer, 0, buffer.Length).Split(
                    new string[] { "\r\n", "\r", "\n" },
                    StringSplitOptions.None
                );
                foreach (var description in result)
                {
                    descriptions.Add(description);
                }
            }
            return descriptions;
        }


        private List<ObjectTreeNode> ParseObjectsTreeDescriptions(List<string> descriptions)
        {
            List<ObjectTreeNode> objectsTree = new List<ObjectTreeNode>();
            if (descriptions != null)
            {
                foreach (var description in descriptions)
                {
                    var objectsTreeNode = m_objectTreeNodeFactory.CreateNode(description);
                    if (objectsTreeNode != null)
                    {
                        objectsTree.Add(objectsTreeNode);
                    }
                }
            }
            return objectsTree;
        }

        private ObjectTreeNodeObject FindRoot(List<ObjectTreeNode> nodes)
        {
            foreach (var node in nodes)
            {
                // The root is the first Object node whose route holds exactly one element. If that
                // node is not an ObjectTreeNodeObject, the as cast yields null.
                if ((node.TypeString == "Object") && (node.m_route.Count == 1))
                {
                    return node as ObjectTreeNodeObject;
                }
            }
            return null;
        }
    }
}
