/*
 * A serializable node in a name/value/type tree whose members list holds its child nodes.
 */
using System;
using System.Collections.Generic;

namespace OfflineScrutinizer
{
    public class WindbgItem : IDisposable
    {
        public string m_name;
        public string m_value;
        public string m_type;
        public List<WindbgItem> members;

        public WindbgItem() { }

        public void Dispose()
        {
            members.Clear();
        }

        /// <summary>
        /// Returns the first child whose m_name matches exactly, or null for a null name or no
        /// match.
        /// </summary>
        public WindbgItem FindMember(string name)
        {
            if (name == null) return null;
            return members.Find(x => x.m_name == name);
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(m_value))
                return m_name;

            return m_name + " = " + m_value;
        }
    }
}
