/*
 * Holds a product's flags, ids, status and environment codes, a time value and a usage window as
 * plain properties with no logic.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    [ExcludeFromCodeCoverage]
    public class Produto
    {
        public bool AutorizaSincrono { get; set; }
        public bool ContingenciaAuto { get; set; }
        /** @description Fim período diposnibilizado */
        public DateTime FinalUtilizacao { get; set; }
        public int Id { get; set; }
        public bool Inativo { get; set; }
        public bool IndicaGuarda { get; set; }
        /**
         * @description Início da janela de tempo da contingência automática
         */
        public DateTime? InicioContingenciaAuto { get; set; }
        /// <summary>
        /// InicioUtilizacao and FinalUtilizacao are not nullable, so unset values read as
        /// DateTime.MinValue, whereas InicioContingenciaAuto stays null.
        /// </summary>
        public DateTime InicioUtilizacao { get; set; }
        public string MotivoInativacao { get; set; }
        public int StatusServico { get; set; }
        public int TempoGuarda { get; set; }
        public int TipoAmbiente { get; set; }
    }
}
