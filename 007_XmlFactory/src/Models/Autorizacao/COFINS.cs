/*
 * Holds the alternative COFINS groups as separate nullable children. XmlSerializer skips each null
 * one, so setting exactly one property yields a COFINS element containing only that group.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("COFINS")]
    public class COFINS
    {
        [XmlElement("COFINSAliq")] 
        public COFINSAliq COFINSAliq { get; set; }

        [XmlElement("COFINSQtde")] 
        public COFINSQtde COFINSQtde { get; set; }

        [XmlElement("COFINSNT")] 
        public COFINSNT COFINSNT { get; set; }

        [XmlElement("COFINSSN")] 
        public COFINSSN COFINSSN { get; set; }

        [XmlElement("COFINSOutr")] 
        public COFINSOutr COFINSOutr { get; set; }
    }
}
