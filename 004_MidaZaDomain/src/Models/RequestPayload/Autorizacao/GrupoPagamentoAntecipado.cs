/*
 * Holds a refNFe list of strings; the property starts null, so a caller must create the list
 * before adding to it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoPagamentoAntecipado
    {
        public List<string> refNFe { get; set; }
    }
}
