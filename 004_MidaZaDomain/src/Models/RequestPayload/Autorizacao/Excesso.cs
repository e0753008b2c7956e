/*
 * Four pairs of a nullable int and a nullable DateTime, each pair sharing a base name such as
 * Contingencia and DataContingencia; all start null, and nothing here keeps a pair consistent.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class Excesso
    {
        public int? Contingencia { get; set; }

        public DateTime? DataContingencia { get; set; }

        public DateTime? DataGuarda { get; set; }

        public DateTime? DataIntegracaoSAP { get; set; }

        public DateTime? DataProcessoIncompleto { get; set; }

        public int? Guarda { get; set; }

        public int? IntegracaoSAP { get; set; }

        public int? ProcessoIncompleto { get; set; }
    }
}
