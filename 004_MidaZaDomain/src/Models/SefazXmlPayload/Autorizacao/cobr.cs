using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

/// <summary>
/// Billing group; each Dup in the list is written as a repeated dup element with no wrapper.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
[XmlType("cobr")]
public class Cobr
{
    //
    // Comentários de Infraestrutura para a TAG cobr:
    // Grupo de Cobrança
    //
    //
    // Descrição: Grupo de Pagamento									
    // Ocorrência: 0-1										
    [XmlElement("pag")]
    public Pag pag { get; set; }

    // Descrição: Grupo de Fatura da NF									
    // Ocorrência: 0-1										
    [XmlElement("fat")]
    public Fat fat { get; set; }

    // Descrição: Dados das duplicatas						
    // ocorrência: 0-N										
    [XmlElement("dup")]
    public List<Dup> dup { get; set; }
}
