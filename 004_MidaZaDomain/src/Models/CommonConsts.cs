using System.Xml.Linq;

namespace MidaZa.Domain.Models
{
    public static class CommonConsts
    {
        /// <summary>
        /// Namespace of the NF-e and NFC-e schemas.
        /// </summary>
        public static readonly XNamespace NameSpaceSchemaNFCe = "http://www.portalfiscal.inf.br/nfe";
    }
}
