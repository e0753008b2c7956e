/*
 * Maps the ide element for XmlSerializer, mixing strings, small numeric codes and nested groups.
 * Members of value type (byte, int, long) are always written, as 0 when unset, while null strings
 * and null nested objects are omitted. cMunFGIBS is the only optional number, and a
 * ShouldSerialize method keeps it out of the output when it has no value. The class shares the XML
 * type name ide with IdeCfe, so one serializer cannot map both.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("ide")]
    public class ide
    {
        /// <summary>
        /// A byte code holds 0 to 255, so input XML with a larger or non-numeric value makes
        /// deserialization throw.
        /// </summary>
        [XmlElement("cUF")]
        public byte cUF { get; set; }

        [XmlElement("cNF")]
        public string cNF { get; set; }

        [XmlElement("natOp")]
        public string natOp { get; set; }

        [XmlElement("indPag")]
        public string indPag { get; set; }

        [XmlElement("mod")]
        public byte mod { get; set; }

        [XmlElement("serie")]
        public int serie { get; set; }

        [XmlElement("nNF")]
        public long nNF { get; set; }

        [XmlElement("dhEmi")]
        public string dhEmi { get; set; }

        [XmlElement("dhSaiEnt")]
        public string dhSaiEnt { get; set; }

        [XmlElement("tpNF")]
        public byte tpNF { get; set; }

        [XmlElement("idDest")]
        public byte idDest { get; set; }

        [XmlElement("cMunFG")]
        public int cMunFG { get; set; }

        [XmlElement("cMunFGIBS")]
        public Nullable<int> cMunFGIBS { get; set; }

        /// <summary>
        /// XmlSerializer calls this ShouldSerialize{Name} method before writing cMunFGIBS. A null
        /// value returns false and drops the element, while 0 returns true and writes
        /// &lt;cMunFGIBS&gt;0&lt;/cMunFGIBS&gt;; without this method a null would appear as an
        /// xsi:nil element.
        /// </summary>
        public bool ShouldSerializecMunFGIBS() => cMunFGIBS.HasValue;

        [XmlElement("NFref")]
        public NFref NFref { get; set; }

        [XmlElement("tpImp")]
        public byte tpImp { get; set; }

        [XmlElement("tpEmis")]
        public byte tpEmis { get; set; }

        [XmlElement("cDV")]
        public byte cDV { get; set; }

        [XmlElement("tpAmb")]
        public byte tpAmb { get; set; }

        [XmlElement("finNFe")]
        public byte finNFe { get; set; }

        [XmlElement("tpNFDebito")]
        public string TpNFDebito { get; set; }

        [XmlElement("tpNFCredito")]
        public string TpNFCredito { get; set; }

        [XmlElement("indFinal")]
        public byte indFinal { get; set; }

        [XmlElement("indPres")]
        public byte indPres { get; set; }

        [XmlElement("indIntermed")]
        public string indIntermed { get; set; }

        [XmlElement("procEmi")]
        public byte procEmi { get; set; }

        [XmlElement("verProc")]
        public string verProc { get; set; }

        [XmlElement("dhCont")]
        public string dhCont { get; set; }

        [XmlElement("xJust")]
        public string xJust { get; set; }

        [XmlElement("gCompraGov")]
        public GCompraGov GCompraGov { get; set; }

        [XmlElement("gPagAntecipado")]
        public gPagAntecipado gPagAntecipado { get; set; }
    }
}
