/*
 * Carries one int, NumeroSessao, which defaults to 0.
 */
namespace Client.Common.External.Model
{
    public class DadosConsultarNumeroSessaoSat
    {
        public int NumeroSessao { get; set; }
    }
}
