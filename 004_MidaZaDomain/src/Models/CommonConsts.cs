using System.Xml.Linq;

namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Constants shared by the tax XML builders.
    /// </summary>
    public static class CommonConsts
    {
        /// <summary>
        /// Namespace of the NF-e and NFC-e layout (and of their events and voiding requests).
        /// </summary>
        public static readonly XNamespace NameSpaceSchemaNFCe = "http://www.portalfiscal.inf.br/nfe";
    }
}
