/*
 * Carries one string, CodigoDeAtivacao.
 */
namespace Client.Common.External.Model
{
    public class DadosConsultarStatusSat
    {
        public string CodigoDeAtivacao { get; set; }
    }
}
