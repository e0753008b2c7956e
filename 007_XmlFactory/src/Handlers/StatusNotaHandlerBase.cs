/*
 * Maps a SEFAZ response's cStat code to a StatusNota. The constructor fills one dictionary with
 * the shared codes and then adds each pair from the subclass's GetSpecificStatusDefinitions.
 * GetStatusNota reads cStat from the document and looks it up there, falling back to
 * GetStatusRejeicaoDefault when the code is blank or unknown.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using System.Collections.Generic;
using System.Xml.Linq;

namespace XmlFactory.Handlers
{
    public abstract class StatusNotaHandlerBase : IStatusNotaHandler
    {
        private readonly IDictionary<string, StatusNota> _sefazStatusCodeConverter;

        /// <summary>
        /// The base constructor calls this, so an override runs before the derived constructor body
        /// and must not rely on state set there. It may return null to add nothing.
        /// </summary>
        protected abstract IDictionary<string, StatusNota> GetSpecificStatusDefinitions();

        private static IDictionary<string, StatusNota> InitializeSefazStatusCode()
        {
            var statusDict = new Dictionary<string, StatusNota>
            {
                { "100", StatusNota.Autorizado },
                { "101", StatusNota.Cancelamento },
                { "102", StatusNota.Inutilizado },
                { "110", StatusNota.Denegado },
                { "135", StatusNota.Cancelamento },
                { "136", StatusNota.Cancelamento },
                { "150", StatusNota.Autorizado },
                { "155", StatusNota.Cancelamento },
                { "205", StatusNota.Denegado },
                { "301", StatusNota.Denegado },
                { "302", StatusNota.Denegado },
                { "303", StatusNota.Denegado },
                { "307", StatusNota.Denegado },
                { "999", StatusNota.ErroValidacaoEsquema },
            };
            return statusDict;
        }

        private IDictionary<string, StatusNota> GetSpecificStatus()
        {
            return GetSpecificStatusDefinitions();
        }

        /// <summary>
        /// Overridable fallback, used both when cStat is missing and when the code is absent from
        /// the dictionary.
        /// </summary>
        protected virtual StatusNota GetStatusRejeicaoDefault()
        {
            return StatusNota.Rejeitado;
        }

        public StatusNota GetStatusNota(XDocument xmlSefazResponse)
        {
            var cStat = xmlSefazResponse.GetLastElementByName("cStat")?.Value;
            if (string.IsNullOrWhiteSpace(cStat))
            {
                return GetStatusRejeicaoDefault();
            }

            // The lookup is an exact string match, so "100" gives Autorizado while "0100" or "100
            // " fall to the default.
            if (!_sefazStatusCodeConverter.TryGetValue(cStat, out var statusNota))
            {
                statusNota = GetStatusRejeicaoDefault();
            }

            return statusNota;
        }

        protected StatusNotaHandlerBase()
        {
            _sefazStatusCodeConverter = InitializeSefazStatusCode();

            var specificStatusNota = this.GetSpecificStatus();
            if (specificStatusNota != null)
            {
                foreach (var specificStatus in specificStatusNota)
                {
                    // Add throws if a subclass repeats a code already present, such as "100", so
                    // subclasses can extend the shared codes but not override them.
                    _sefazStatusCodeConverter.Add(specificStatus.Key, specificStatus.Value);
                }
            }
        }
    }
}
