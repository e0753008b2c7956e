/*
 * Request document that XmlSerializer writes and reads under the root element Integrador. It holds
 * one Identificador and one Componente, and the component's method parameters nest inside it.
 */
using System.Xml.Serialization;

namespace Client.BLL.Classes.IntegradorFiscal
{
    /// <summary>
    /// Request file of the state's Integrador:
    /// &lt;Integrador&gt;&lt;Identificador&gt;&lt;Valor/&gt;&lt;/Identificador&gt;&lt;Componente Nome=""&gt;&lt;Metodo Nome=""&gt;
    /// &lt;Construtor&gt;&lt;Parametros/&gt;&lt;/Construtor&gt;&lt;Parametros&gt;&lt;Parametro&gt;&lt;Nome/&gt;&lt;Valor/&gt;
    /// &lt;/Parametro&gt;&lt;/Parametros&gt;&lt;/Metodo&gt;&lt;/Componente&gt;&lt;/Integrador&gt;.
    /// </summary>
    [XmlRoot("Integrador")]
    public class IntegradorFiscal
    {
        /// <summary>
        /// Created empty, so callers can fill it in without a null check, and the serializer writes
        /// the element.
        /// </summary>
        public Identificador Identificador { get; set; } = new();

        /// <summary>
        /// Also created empty, for the same reason.
        /// </summary>
        public ComponenteIntegrador Componente { get; set; } = new();
    }
}
