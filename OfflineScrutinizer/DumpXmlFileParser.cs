/*
 * Loads an XML dump into a tree of WindbgItem objects with XmlSerializer and reports the outcome
 * as a string instead of throwing. ParseXmlFile wraps ParseFile, which returns "Success" or an
 * error text. The parsed tree is exposed through Root, which keeps its previous value when a load
 * fails.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace OfflineScrutinizer
{
    public class DumpXmlFileParser
    {
        public WindbgItem Root { get; private set; }

        /// <summary>
        /// Any exception that escapes ParseFile becomes its ToString() text, so any result other
        /// than "Success" means the load failed.
        /// </summary>
        public string ParseXmlFile(string filename)
        {
            try
            {
                return ParseFile(filename);
            }
            catch (Exception err)
            {
                return err.ToString();
            }
        }

        private string ParseFile(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return "Filename is NULL";

            FileStream stream;
            try
            {
                // FileMode.Open requires the file to exist. An IOException is returned as text
                // here, while other exceptions reach the catch in ParseXmlFile.
                stream = new FileStream(filename, FileMode.Open);
            }
            catch (IOException err)
            {
                return err.ToString();
            }

            using (stream)
            {
                try
                {
                    var xmlSerializer = new XmlSerializer(typeof(WindbgItem));
                    // DTDs are ignored and no resolver is set, so the reader does not fetch
                    // external DTDs or entities while parsing.
                    var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                    using (var reader = XmlReader.Create(stream, settings))
                    {
                        // Root is released and replaced only when the whole document deserializes.
                        var root = (WindbgItem)xmlSerializer.Deserialize(reader);
                        Root?.Dispose();
                        Root = root;
                    }
                }
                catch (Exception err)
                {
                    return err.ToString();
                }
            }

            return "Success";
        }
    }
}
