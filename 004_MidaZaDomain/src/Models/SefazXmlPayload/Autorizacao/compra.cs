using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("compra")]
public class compra
{
    // Formato: ALFANUMÉRICO - DE 0 A 22 POSIÇÕES						
    [XmlElement("xNEmp")]
    public string xNEmp { get; set; }

    // Formato: ALFANUMÉRICO - DE 0 A 60 POSIÇÕES						
    [XmlElement("xPed")]
    public string xPed { get; set; }

    //Formato: ALFANUMÉRICO - DE 0 A 60 POSIÇÕES						
    [XmlElement("xCont")]
    public string xCont { get; set; }
}
