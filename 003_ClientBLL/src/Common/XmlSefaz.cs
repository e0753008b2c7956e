using System;
using Client.Common.External;
using MidaZa.Domain.Models;

namespace Client.BLL.Common
{
    /// <summary>
    /// Access keys and the distribution documents of the authority (nfeProc, procEventoNFe).
    /// </summary>
    public class XmlSefaz
    {
        private const string NamespaceNFe = "http://www.portalfiscal.inf.br/nfe";

        /// <summary>
        /// Access key of an NFC-e (model 65): cUF, AAMM of dhEmi, CNPJ, model, series, number,
        /// tpEmis, cNF and the modulo-11 check digit. cNF repeats the last eight digits of the
        /// number.
        /// </summary>
        public string GetChaveNFe(string dhEmi, string serie, string nNF, string tpEmis, string uf, string cnpj)
        {
            var cUF = Enum.TryParse<UfCode>(uf, true, out var codigoUf) ? (int)codigoUf : (int)UfCode.AN;
            var data = DateTimeOffset.TryParse(dhEmi, out var emissao) ? emissao : DateTimeOffset.Now;
            var numero = nNF.PadLeft(9, '0');

            var chave = cUF.ToString("00") + data.ToString("yyMM") + (cnpj ?? "").PadLeft(14, '0') + "65" +
                        serie.PadLeft(3, '0') + numero + tpEmis + numero.Substring(1);

            return chave + DigitoVerificador(chave);
        }

        /// <summary>
        /// nfeProc of the note (NFe, bare or already in an nfeProc) with the authority's protocol:
        /// the protNFe of the answer given, else the one the document holds. A cancellation answer
        /// given last goes after the protocol.
        /// </summary>
        public static string TransformarXmlDistribuicaoAutorizacaoECancelamento(string xml, string retorno, string versao,
            string retornoCancelamento = null)
        {
            var protocolo = UtilTransformadores.GetConteudoTag(retorno, "protNFe");
            if (string.IsNullOrEmpty(protocolo))
            {
                protocolo = UtilTransformadores.GetConteudoTag(xml, "protNFe");
            }

            return $"<nfeProc versao=\"{versao}\" xmlns=\"{NamespaceNFe}\">" + UtilTransformadores.GetConteudoTag(xml, "NFe") +
                   protocolo + (retornoCancelamento ?? "") + "</nfeProc>";
        }

        /// <summary>
        /// procEventoNFe of an event with the authority's answer (retEvento).
        /// </summary>
        public static string TransformarXmlDistribuicaoEvento(string xmlEvento, string retornoEvento)
        {
            var evento = UtilTransformadores.GetConteudoTag(xmlEvento, "evento");
            var versao = UtilTransformadores.GetConteudoAtributo(evento, "versao");
            return $"<procEventoNFe versao=\"{versao}\" xmlns=\"{NamespaceNFe}\">" + evento +
                   UtilTransformadores.GetConteudoTag(retornoEvento, "retEvento") + "</procEventoNFe>";
        }

        private static int DigitoVerificador(string chave)
        {
            var soma = 0;
            var peso = 2;
            for (var i = chave.Length - 1; i >= 0; i--)
            {
                soma += (chave[i] - '0') * peso;
                peso = peso == 9 ? 2 : peso + 1;
            }

            var resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
