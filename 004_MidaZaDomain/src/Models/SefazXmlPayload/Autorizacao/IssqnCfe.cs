/*
 * Maps seven children of an ISSQN element under C# names that differ from the XML ones, such as
 * vDeducISSQN held as ValorDeducISSQN. Class ISSQN uses the same XML type name, so the two cannot
 * share one serializer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("ISSQN")]
    public class IssqnCfe
    {
        [XmlElement("vDeducISSQN")]
        public virtual string ValorDeducISSQN { get; set; }

        [XmlElement("vAliq")]
        public virtual string ValorAliq { get; set; }

        /// <summary>
        /// MunFG is an int and so is always written, as 0 when unset.
        /// </summary>
        [XmlElement("cMunFG")]
        public virtual int MunFG { get; set; }

        [XmlElement("cListServ")]
        public virtual string ListServ { get; set; }

        [XmlElement("cServTribMun")]
        public virtual string ServTribMun { get; set; }

        [XmlElement("cNatOp")]
        public virtual string NatOp { get; set; }

        [XmlElement("indIncFisc")]
        public virtual string IndIncFisc { get; set; }
    }
}
