/*
 * XML shape of a component: Nome as attribute, plus a method created empty.
 */
using System.Xml.Serialization;

namespace Client.BLL.Classes.IntegradorFiscal
{
    public class ComponenteIntegrador
    {
        [XmlAttribute]
        public string Nome { get; set; }

        public MetodoIntegrador Metodo { get; set; } = new();
    }
}
