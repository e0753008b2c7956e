/*
 * Records one EFD-Reinf submission for a CNPJ and period. The constructor sets the identifying
 * fields, while the request JSON, the batch and response XMLs, the status, the closed-period flag
 * and the timestamp are left settable.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    [ExcludeFromCodeCoverage]
    public class EfdReinfEntity
    {
        public string Cnpj { get; private set; }

        public EfdReinfEntity(string cnpj, int periodo, int group, int tipoRegistro, string idEstabelecimento, string idTerceiro)
        {
            this.Cnpj = cnpj;
            this.Periodo = periodo;
            this.Group = group;
            this.TipoRegistro = tipoRegistro;
            this.IdEstabelecimento = idEstabelecimento;
            this.IdTerceiro = idTerceiro;
        }

        public int Group { get; private set; }

        public string IdEstabelecimento { get; private set; }

        public string IdTerceiro { get; private set; }

        public string JsonRequest { get; set; }

        /// <summary>
        /// Unlike the other identifying fields, Periodo has a public setter, so it can change after
        /// construction.
        /// </summary>
        public int Periodo { get; set; }

        public bool PeriodoFechado { get; set; }

        public int StatusEfdReinf { get; set; }

        public DateTimeOffset TimestampUtc { get; set; }

        public int TipoRegistro { get; private set; }

        public string XmlLote { get; set; }

        public string XmlLoteResponse { get; set; }

        public string XmlResponse { get; set; }
    }
}
