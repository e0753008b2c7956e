/*
 * Wraps one free-text value as the InfAdProd child of an element typed InfAdicProd; a null value
 * omits that child.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("InfAdicProd")]
    public class InfAdicProd
    {
        [XmlElement("InfAdProd")]
        public string InfAdProd { get; set; }
    }
}
