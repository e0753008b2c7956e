/*
 * Search filter holding only the CNPJ, as text.
 */
namespace Client.Common.External.Model
{
    public class NotaDetalhePesquisa
    {
        public string CNPJ { get; set; }
    }
}
