/*
 * Method element: Nome as attribute, Construtor null unless set, Parametros created empty.
 */
using System.Xml.Serialization;

namespace Client.BLL.Classes.IntegradorFiscal
{
    public class MetodoIntegrador
    {
        [XmlAttribute]
        public string Nome { get; set; }

        public ConstrutorIntegrador Construtor { get; set; }

        public ParametrosIntegrador Parametros { get; set; } = new();
    }
}
