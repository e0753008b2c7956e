using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    /// <summary>
    /// IndicaÁ„o de Lote/Rastro do produto
    /// </summary>
    /// <remarks> Preencher uma TAG rastro para cada ocorrÍncia do produto na nota </remarks>
    [XmlType("rastro"), Serializable]
    [ExcludeFromCodeCoverage]
    public class Rastro
    {

        /// <summary>
        /// N˙mero de lote (TAG frequentemente utilizada no nome do arquivo de impress„o de etiquetas)
        /// </summary>
        [XmlElement("nLote")]
        public string nLote { get; set; }

        /// <summary>
        /// Quantidade de produtos no lote declarado
        /// </summary>
        [XmlElement("qLote")]
        public string qLote { get; set; }

        /// <summary>
        /// Data de fabricaÁ„o (TAG frequentemente utilizada no nome do arquivo de impress„o de etiquetas)
        /// </summary>
        [XmlElement("dFab")]
        public string dFab { get; set; }

        /// <summary>
        /// Data de validade (TAG frequentemente utilizada no nome do arquivo de impress„o de etiquetas)
        /// </summary>
        [XmlElement("dVal")]
        public string dVal { get; set; }

        /// <summary>
        /// CÛdigo de agregaÁ„o utilizado como agrupador de diferentes lotes para uma mesma compra
        /// </summary>
        [XmlElement("cAgreg")]
        public string cAgreg { get; set; }
    }
}
