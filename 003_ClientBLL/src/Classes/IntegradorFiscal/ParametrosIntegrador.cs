/*
 * Each item is written as a repeated Parametro element, with no wrapping list element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Client.BLL.Classes.IntegradorFiscal
{
    public class ParametrosIntegrador
    {
        [XmlElement("Parametro")]
        public List<ParametroIntegrador> Parametros { get; set; } = new();
    }
}
