/*
 * Carries an int code and a message string.
 */
namespace Client.Common.External.Model
{
    public class DadosNfEntradaRetorno
    {
        public int codigo { get; set; }

        public string mensagem { get; set; }
    }
}
