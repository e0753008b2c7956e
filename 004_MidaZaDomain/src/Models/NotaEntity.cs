/*
 * A NotaEntityBase that adds the client's XML and lets callers pass the scheduling flag, which
 * defaults to false.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    [ExcludeFromCodeCoverage]
    public class NotaEntity : NotaEntityBase
    {
        public NotaEntity(string cnpj, long numero, string serie, int idproduto, bool possuiAgendamento = false)
         : base(cnpj, numero, serie, idproduto, possuiAgendamento)
        {
        }

        public string XmlClient { get; set; }
    }
}
