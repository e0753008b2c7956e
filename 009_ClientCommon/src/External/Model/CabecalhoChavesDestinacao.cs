/*
 * Holds a sequence of ChavesDestinacao items together with four string fields.
 */
using System.Collections.Generic;

namespace Client.Common.External.Model
{
    public class CabecalhoChavesDestinacao
    {
        /// <summary>
        /// IEnumerable, so it is null when nothing was assigned, and enumerating it more than once
        /// may re-run a lazy source.
        /// </summary>
        public IEnumerable<ChavesDestinacao> ChavesDestinacaoList { get; set; }

        public string IndCont { get; set; }

        public string NSU { get; set; }

        public string Retorno_Compactado { get; set; }

        public string xMotivo { get; set; }
    }
}
