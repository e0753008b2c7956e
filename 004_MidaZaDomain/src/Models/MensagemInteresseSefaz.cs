/*
 * Extracts a SEFAZ message of interest from a response XML document. The first cMsg and xMsg
 * element values become Codigo and Descricao after passing through Resize with 4 and 200. If
 * either element is missing or its value is blank, null is returned instead.
 */
using MidaZa.Domain.Extensions;
using System.Xml.Linq;

namespace MidaZa.Domain.Models
{
    public class MensagemInteresseSefaz
    {
        public static MensagemInteresseSefaz FromSefazResponse(XDocument sefazResponse)
        {
            string codigo = sefazResponse.GetFirstElementByName("cMsg")?.Value;
            string descricao = sefazResponse.GetFirstElementByName("xMsg")?.Value;

            if (string.IsNullOrWhiteSpace(codigo) || string.IsNullOrWhiteSpace(descricao))
            {
                return null;
            }

            return new MensagemInteresseSefaz()
            {
                Codigo = codigo.Resize(4),
                Descricao = descricao.Resize(200)
            };
        }

        public string Codigo { get; set; }

        public string Descricao { get; set; }
    }
}
