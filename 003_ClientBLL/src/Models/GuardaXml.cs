namespace Client.BLL.Models
{
    /// <summary>
    /// Armazena o XML referente a emissão ou cancelamento da NFC-e.
    /// </summary>
    public class GuardaXml
    {        
        /// <summary>
        /// XML of the issued NFC-e.
        /// </summary>
        public string Xml { get; set; }        
        /// <summary>
        /// XML returned when the NFC-e is cancelled.
        /// </summary>
        public string XmlRetornoCancelamento { get; set; }
    }
}
