/*
 * Wraps a single RetornoPadrao from the domain model.
 */
namespace Client.Common.External.Model
{
    public class RetornoConsultaCadastral
    {
        public MidaZa.Domain.Models.RetornoPadrao RetornoPadrao { get; set; }
    }
}
