/*
 * Maps the defensivo element with nReceituario and CPFRespTec strings; null ones are omitted.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("defensivo")]
    public class Defensivo
    {
        [XmlElement("nReceituario")]
        public string Receituario { get; set; }

        [XmlElement("CPFRespTec")]
        public string CpfResponsavelTecnico { get; set; }
    }
}
