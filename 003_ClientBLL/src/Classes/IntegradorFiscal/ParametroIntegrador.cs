using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Client.BLL.Classes.IntegradorFiscal
{
    public class ParametroIntegrador
    {
        public string Nome { get; set; }

        /// <summary>
        /// Numbers and texts alike; the file carries the value as text.
        /// </summary>
        [XmlIgnore]
        public object Valor { get; set; }

        [XmlElement("Valor")]
        public string ValorTexto
        {
            get => Convert.ToString(Valor, CultureInfo.InvariantCulture);
            set => Valor = value;
        }
    }
}
