/*
 * Pairs codigoDeAtivacao with dadosVenda as text for the end-to-end SAT test.
 */
namespace Client.Common.External.Model
{
    public class DadosTesteFimAFimSat
    {
        public string codigoDeAtivacao { get; set; }

        public string dadosVenda { get; set; }
    }
}
