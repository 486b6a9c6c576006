/*
 * Builds and reshapes a tree of controller objects from text descriptions. Init parses each node's
 * name and a numeric route, which is the path of ids from the root. CollectChildren then links
 * nodes by matching route prefixes and consumes the shared flat list as it goes. After the tree is
 * built, the sort and filter methods walk it recursively, and derived node types change the result
 * by overriding GetImportance and HasInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ThunderboltVisualScrutinizer
{
    /*
     * "ObjectTree" nodes are used to form an object structure tree.
     * This object structure is a tree of objects is visualized in controller's "object" structure,
     * and used to perform object discovery of the controller.
     */
    public class ObjectTreeNode
    {
        /// <summary>
        /// The description with the type string and the two characters after it cut off; derived
        /// classes parse the rest of their data from it.
        /// </summary>
        protected string m_rawDescription;

        public string m_name { get; protected set; }
        public ulong m_uniqueId { get; protected set; }
        /// <summary>
        /// The ids from the root down to this node; the last id is this node's unique id.
        /// </summary>
        public List<ulong> m_route { get; protected set; }

        public List<ObjectTreeNode> Children = new List<ObjectTreeNode>();
        public string TypeString { get; }

        public ObjectTreeNode(string typeString)
        {
            TypeString = typeString;
        }
        virtual public bool Init(string rawDescription)
        {
            // Throws if the description is shorter than the type string plus two characters.
            m_rawDescription = rawDescription.Substring(TypeString.Length + 2);
            m_name = Utils.FindSubString(m_rawDescription, "Description: ", "]");
            if (m_name.Length == 0)
                return false;
            // The first bracketed text holds the route as comma-separated integers, so "[3,7,12]"
            // gives route 3,7,12 and unique id 12; UInt64.Parse throws on an empty or non-numeric
            // item.
            string[] route_items = Utils.FindSubString(m_rawDescription, "[", "]").Split(new string[] { "," }, StringSplitOptions.None);
            m_route = new List<ulong>();
            foreach (string item in route_items)
                m_route.Add(UInt64.Parse(item));
            if (m_route.Count < 1)
                return false;
            m_uniqueId = m_route.Last();
            return true;
        }

        /// <summary>
        /// Claims from the shared list every node whose route extends this one by one id, removes
        /// them so later searches skip them, and only then recurses so each child searches the
        /// smaller list.
        /// </summary>
        public void CollectChildren(List<ObjectTreeNode> nodes)
        {
            // Find our immediate children
            foreach (ObjectTreeNode node in nodes)
                if (node.IsMyParent(this))
                    Children.Add(node);
            
            // Remove our own children
            foreach (ObjectTreeNode child in Children)
                nodes.Remove(child);

            // Give other objects the chance to find their children
            foreach (ObjectTreeNode child in Children)
                child.CollectChildren(nodes);
        }

        private bool IsMyParent(ObjectTreeNode parent)
        {
            // For a parent route 1,2: the route 1,2,5 matches, while 1,3,5 fails the prefix loop
            // and 1,2 fails this length check.
            if (m_route.Count != (parent.m_route.Count + 1))
                return false; // Child route must be exactly one element larger than the parent's

            for (int i = 0; i < parent.m_route.Count; ++i)
                if (parent.m_route[i] != m_route[i])
                    return false; // Every parent route item must match with the child

            return true; // Route matches!
        }
        public override string ToString()
        {
            return "["+ TypeString +"] " + m_name;
        }

        public void SortByNameAscending()
        {
            Children.Sort(delegate (ObjectTreeNode a, ObjectTreeNode b) { return a.m_name.CompareTo(b.m_name); });
            foreach (ObjectTreeNode node in Children)
                node.SortByNameAscending();
        }
        public void SortByNameDescending()
        {
            Children.Sort(delegate (ObjectTreeNode a, ObjectTreeNode b) { return b.m_name.CompareTo(a.m_name); });
            foreach (ObjectTreeNode node in Children)
                node.SortByNameDescending();
        }
        public void SortByImportance()
        {
            // Lower importance sorts first; the base value is UInt32.MaxValue, so nodes without
            // importance data go last.
            Children.Sort(delegate (ObjectTreeNode a, ObjectTreeNode b) { return a.GetImportance().CompareTo(b.GetImportance()); });
            foreach (ObjectTreeNode node in Children)
                node.SortByImportance();
        }

        public virtual uint GetImportance()
        {
            return UInt32.MaxValue;
        }

        public void KeepOnlyObjects()
        {
            // Removals are collected first because changing Children inside its own foreach would
            // throw.
            List<ObjectTreeNode> remove_nodes = new List<ObjectTreeNode>();
            foreach (ObjectTreeNode child in Children)
                if (child.TypeString != "Object")
                    remove_nodes.Add(child);
            foreach (ObjectTreeNode child in remove_nodes)
                Children.Remove(child);

            // Recurse
            foreach (ObjectTreeNode child in Children)
                child.KeepOnlyObjects();
        }

        /// <summary>
        /// A child is dropped with its whole subtree unless HasInfo is true for it; the base
        /// HasInfo is always false.
        /// </summary>
        public void RemoveNonInfoObjects()
        {
            List<ObjectTreeNode> remove_nodes = new List<ObjectTreeNode>();
            foreach (ObjectTreeNode child in Children)
                if (!child.HasInfo())
                    remove_nodes.Add(child);
            foreach (ObjectTreeNode child in remove_nodes)
                Children.Remove(child);

            // Recurse
            foreach (ObjectTreeNode child in Children)
                child.RemoveNonInfoObjects();
        }

        public virtual bool HasInfo()
        {
            return false;
        }
    }
}
