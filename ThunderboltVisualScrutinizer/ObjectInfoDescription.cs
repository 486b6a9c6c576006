/*
 * Parses one text line describing a driver's debug object into its name, route of ids, unique id,
 * supported serialization formats and importance. Fields are filled in that order, and parsing
 * stops at the first missing piece. That leaves m_isValid false and the later properties at their
 * defaults, including null lists, so callers should check m_isValid before using the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ThunderboltVisualScrutinizer
{
    public class ObjectInfoDescription
    {
        private string m_rawDescription;

        public bool m_isValid
        {
            get;
        }

        public string m_name
        {
            get;
        }

        public List<drivers_debug_api.SerializationType> m_supportedFormats
        {
            get;
        }

        public UInt64 m_uniqueId
        {
            get;
        }

        public UInt32 m_importance
        {
            get;
        }

        /// <summary>
        /// Path of ids that addresses the object in the driver. Its last element becomes
        /// m_uniqueId.
        /// </summary>
        public List<UInt64> m_route
        {
            get;
        }

        public ObjectInfoDescription(string rawDescription)
        {
            m_rawDescription = rawDescription;
            m_name = FindSubString("Description: ", "]");
            if (m_name.Length == 0)
            {
                return;
            }

            var routeString = FindSubString("[", "]");
            // Example: a route text of 0,3,7 gives the list 0, 3, 7 and a unique id of 7. An empty
            // or non-numeric item makes UInt64.Parse throw out of the constructor.
            var route = routeString.Split(new string[] { "," }, StringSplitOptions.None);
            m_route = new List<ulong>();
            foreach (var r in route)
            {
                m_route.Add(UInt64.Parse(r));
            }

            // A route needs at least two ids to be accepted.
            if (m_route.Count < 2)
            {
                return;
            }

            m_uniqueId = m_route.Last();

            var formatsString = FindSubString("Serialized As: ", "]");
            if (formatsString.Length == 0)
            {
                return;
            }

            var formats = formatsString.Split(new string[] { "," }, StringSplitOptions.None);
            m_supportedFormats = new List<drivers_debug_api.SerializationType>();
            // Only the exact token Text is recognized, and other tokens, including ones with
            // surrounding spaces, are skipped. The list can therefore be empty while the
            // description is still valid.
            foreach (var s in formats)
            {
                if (s == "Text")
                {
                    m_supportedFormats.Add(drivers_debug_api.SerializationType.Text);
                }
            }

            var importanceString = FindSubString("Importance: ", "]");
            if(importanceString.Length == 0)
            {
                return;
            }

            m_importance = UInt32.Parse(importanceString);

            m_isValid = true;
        }

        private string FindSubString(string begin, string end)
        {
            return Utils.FindSubString(m_rawDescription, begin, end);
        }
    }
}
