/*
 * Input payload that pairs a DadosNFe with a session id string; nothing here validates either one.
 */
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;

namespace MidaZa.Domain.Models.SolucaoFiscal
{
    [ExcludeFromCodeCoverage]
    public class PayloadAuthorizeNFeIn
    {
        public DadosNFe Nfe { get; set; }
        public string SessionId { get; set; }
    }
}
