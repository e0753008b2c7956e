using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace MidaZa.Domain.Extensions
{
    /// <summary>
    /// Finds elements and attributes by local name, whatever their namespace.
    /// </summary>
    public static class XDocumentExtensions
    {
        public static XElement GetFirstElementByName(this XDocument document, string name) =>
            document?.Root?.GetFirstElementByName(name);

        public static XElement GetFirstElementByName(this XElement element, string name) =>
            element?.DescendantsAndSelf().FirstOrDefault(e => e.Name.LocalName == name);

        public static XElement GetLastElementByName(this XDocument document, string name) =>
            document?.Root?.GetLastElementByName(name);

        public static XElement GetLastElementByName(this XElement element, string name) =>
            element?.DescendantsAndSelf().LastOrDefault(e => e.Name.LocalName == name);

        public static XAttribute GetFirstAttributeByName(this XDocument document, string name) =>
            document?.Root?.GetFirstAttributeByName(name);

        public static XAttribute GetFirstAttributeByName(this XElement element, string name) =>
            element?.DescendantsAndSelf().Attributes().FirstOrDefault(a => a.Name.LocalName == name);

        /// <summary>
        /// The digits of the first Id attribute: the key of a note ("NFe" + key); in an event
        /// ("ID" + event type + key + sequence) the state code is at 6, as the cancellation
        /// consolidation reads it; in a voiding ("ID" + state + ...) at 0.
        /// </summary>
        public static string GetChaveNotaFromIdAttribute(this XDocument document) =>
            document?.Root?.GetChaveNotaFromIdAttribute();

        public static string GetChaveNotaFromIdAttribute(this XElement element)
        {
            var id = element.GetFirstAttributeByName("Id")?.Value;
            if (id is null) return null;

            return Regex.Replace(id, "[^0-9]", string.Empty);
        }

        /// <summary>
        /// Adds the child unless it is null, so the optional tags a builder leaves out are skipped.
        /// </summary>
        public static void AddNotNull(this XElement element, XElement child)
        {
            if (child != null) element.Add(child);
        }

        /// <summary>
        /// Takes the namespace off the element and its descendants and drops namespace declarations.
        /// </summary>
        public static void RemoveNamespace(this XElement element)
        {
            foreach (var e in element.DescendantsAndSelf())
            {
                e.Name = e.Name.LocalName;
                e.Attributes().Where(a => a.IsNamespaceDeclaration).Remove();
            }
        }
    }
}
