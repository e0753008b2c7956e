/*
 * Maps a product entry to the prod element for XmlSerializer, and each property names its element
 * through XmlElementAttribute. Quantities and amounts are strings, so whoever fills them fixes
 * their number format. CFOP as int and indTot as byte are written on every serialization, as 0
 * when unset. A reference-type property left null emits no element whatever its nullable
 * annotation, so cProd or tpCredPresIBSZFM disappear the same way CEST does. The lists and the NVE
 * array produce one repeated element per item with no wrapper, and a null or empty list produces
 * none.
 */
using System.Xml.Serialization;
using MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;
using DetalheExportacao = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.detExport;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// Elements follow the order in which the properties are declared, so moving a property changes
    /// its position in the output. RastroList is the only property whose name differs from its
    /// element, and each of its items is written as rastro. veicProd, comb and med appear at most
    /// once each, while DI, detExport, rastro and arma may repeat. detExport items use the domain
    /// detExport type through the DetalheExportacao alias.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("prod")]
    public class Prod
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cProd")]
        public string cProd { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cEAN")]
        public string cEAN { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cBarra")]
        public string? cBarra { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("xProd")]
        public string xProd { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("NCM")]
        public string NCM { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("NVE")]
        public string[]? NVE { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CEST")]
        public string? CEST { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("indEscala")]
        public string? indEscala { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CNPJFab")]
        public string? CNPJFab { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cBenef")]
        public string? cBenef { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("gCred")]
        public System.Collections.Generic.List<GCred>? gCred { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("tpCredPresIBSZFM")]
        public string tpCredPresIBSZFM { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EXTIPI")]
        public string? EXTIPI { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CFOP")]
        public int CFOP { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("uCom")]
        public string uCom { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("qCom")]
        public string qCom { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vUnCom")]
        public string vUnCom { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vProd")]
        public string vProd { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cEANTrib")]
        public string cEANTrib { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cBarraTrib")]
        public string? cBarraTrib { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("uTrib")]
        public string uTrib { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("qTrib")]
        public string qTrib { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vUnTrib")]
        public string vUnTrib { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vFrete")]
        public string? vFrete { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vSeg")]
        public string? vSeg { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vDesc")]
        public string? vDesc { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vOutro")]
        public string? vOutro { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("indTot")]
        public byte indTot { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("indBemMovelUsado")]
        public string? indBemMovelUsado { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DI")]
        public System.Collections.Generic.List<DI>? DI { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("detExport")]
        public System.Collections.Generic.List<DetalheExportacao>? detExport { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("xPed")]
        public string? xPed { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("nItemPed")]
        public string? nItemPed { get; set; }

        /// <remarks/>
        [XmlElement("rastro")]
        public System.Collections.Generic.List<Rastro>? RastroList { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("veicProd")]
        public veicProd? veicProd { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("comb")]
        public Comb? comb { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("med")]
        public Med? med { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("arma")]
        public System.Collections.Generic.List<Armamento>? arma { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("nRECOPI")]
        public string? nRECOPI { get; set; }
    }
}
