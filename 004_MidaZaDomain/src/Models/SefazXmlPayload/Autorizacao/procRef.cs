/*
 * Maps three strings of a procRef element, nProc, indProc and tpAto. The class is named ProcRef,
 * while its XML type name stays in lowercase.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("procRef")]
    public class ProcRef
    {
        [XmlElement("nProc")]
        public string nProc { get; set; }

        [XmlElement("indProc")]
        public string indProc { get; set; }

        [XmlElement("tpAto")]
        public string tpAto { get; set; }
    }
}
