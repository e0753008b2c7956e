/*
 * A note record for contingency processing: the NotaEntityBase fields plus a retry count, a
 * working status and query and batch-response XML. ContingenciaStatus is internal, so only this
 * assembly can read or write it.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    [ExcludeFromCodeCoverage]
    public class NotaContingenciaEntity : NotaEntityBase
    {
        public NotaContingenciaEntity(string cnpj, long numero, string serie, int idproduto)
            : base(cnpj, numero, serie, idproduto)
        {
        }

        internal int ContingenciaStatus { get; set; }

        public int RetryAmount { get; set; }

        public ContingenciaWorkingStatus WorkStatus { get; set; }

        public string XmlConsulta { get; set; }

        public string XmlRespostaLote { get; set; }
    }
}
