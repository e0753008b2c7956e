/*
 * Describes an ISSQN element with sixteen children for XmlSerializer. Fifteen are strings, written
 * verbatim and omitted when null; cMunFG alone is an int and so is always present. Every property
 * is virtual, so a derived class may override any of them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("ISSQN")]
    public class ISSQN
    {
        [XmlElement("vBC")]
        public virtual string vBC { get; set; }

        [XmlElement("vAliq")]
        public virtual string vAliq { get; set; }

        [XmlElement("vISSQN")]
        public virtual string vISSQN { get; set; }

        /// <summary>
        /// An unset cMunFG is written as &lt;cMunFG&gt;0&lt;/cMunFG&gt;, and a non-numeric value in
        /// input XML makes deserialization fail.
        /// </summary>
        [XmlElement("cMunFG")]
        public virtual int cMunFG { get; set; }

        [XmlElement("cListServ")]
        public virtual string cListServ { get; set; }

        [XmlElement("vDeducao")]
        public virtual string vDeducao { get; set; }

        [XmlElement("vOutro")]
        public virtual string vOutro { get; set; }

        [XmlElement("vDescIncond")]
        public virtual string vDescIncond { get; set; }

        [XmlElement("vDescCond")]
        public virtual string vDescCond { get; set; }

        [XmlElement("vISSRet")]
        public virtual string vISSRet { get; set; }

        /// <summary>
        /// indISS is kept as text, so its code is not checked here.
        /// </summary>
        [XmlElement("indISS")]
        public virtual string indISS { get; set; }

        [XmlElement("cServico")]
        public virtual string cServico { get; set; }

        [XmlElement("cMun")]
        public virtual string cMun { get; set; }

        [XmlElement("cPais")]
        public virtual string cPais { get; set; }

        [XmlElement("nProcesso")]
        public virtual string nProcesso { get; set; }

        [XmlElement("indIncentivo")]
        public virtual string indIncentivo { get; set; }
    }
}
