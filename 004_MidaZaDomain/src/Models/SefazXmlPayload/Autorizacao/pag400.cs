/*
 * Maps a pag element that holds a detPag list and vTroco. Pag uses the same XML type name, so one
 * serializer cannot map both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("pag")]
    public class Pag400
    {
        /// <summary>
        /// Each item becomes a sibling detPag element with no wrapper, and a null or empty list
        /// writes none.
        /// </summary>
        [XmlElement("detPag")]
        public List<DetPag> detPag { get; set; }

        [XmlElement("vTroco")]
        public string vTroco { get; set; }
    }
}
