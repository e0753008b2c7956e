/*
 * Parses XML strings into XDocument through an XmlReader with fixed settings: Parse throws on bad
 * input, while TryParse returns false for blank or malformed XML. Both encode the string to UTF-8
 * bytes first and read it back through a MemoryStream.
 */
#region using

using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

#endregion

namespace MidaZa.Domain.Helpers
{
    public static class XDocumentHelper
    {
        public static XDocument Parse(string xml)
        {
            byte[] byteArray = Encoding.UTF8.GetBytes(xml);
            using (var stream = new MemoryStream(byteArray))
            using (var reader = XmlReader.Create(stream, CreateSafeReaderSettings()))
            {
                // Exceptions from the reader or Load propagate to the caller.
                return XDocument.Load(reader);
            }
        }

        public static bool TryParse(string xml, out XDocument doc)
        {
            // Blank input is rejected without creating a reader.
            if (string.IsNullOrWhiteSpace(xml))
            {
                doc = null;
                return false;
            }

            try
            {
                byte[] byteArray = Encoding.UTF8.GetBytes(xml);
                using (var stream = new MemoryStream(byteArray))
                using (var reader = XmlReader.Create(stream, CreateSafeReaderSettings()))
                    doc = XDocument.Load(reader);
            }
            catch (Exception)
            {
                doc = null;
                return false;
            }

            // A successful Load leaves doc set, so this returns true on that path.
            return doc != null;
        }

        /// <summary>
        /// DTDs are parsed, but with XmlResolver null nothing external is fetched; entity expansion
        /// is capped at 10,000,000 characters and whitespace-only nodes are dropped.
        /// </summary>
        private static XmlReaderSettings CreateSafeReaderSettings() => new XmlReaderSettings
        {
            DtdProcessing = DtdProcessing.Parse,
            XmlResolver = null,
            MaxCharactersFromEntities = 10000000,
            IgnoreWhitespace = true
        };
    }
}
