using System;
using Client.Common.Models;

namespace Client.BLL.Classes
{
    /// <summary>
    /// One SAT reached through the hub (hostComunicacaoSAT row). Hosts are tried in order of
    /// priority; a host that failed stays out of the choice for its stabilization time.
    /// </summary>
    public class HostSat : IComparable<HostSat>
    {
        private DateTime _dataUltimoErro = DateTime.MinValue;

        public HostSat(int id, string url, string nroSerie, int prioridade, int tempoEstabilizacao)
        {
            Id = id;
            Url = url;
            sNroSerie = nroSerie;
            Prioridade = prioridade;
            TempoEstabilizacao = tempoEstabilizacao;
        }

        public int Id { get; }

        public bool OcorreuErro { get; private set; }

        public string Url { get; set; }

        public int Prioridade { get; set; }

        public string sNroSerie { get; set; }

        /// <summary>
        /// Seconds after an error before the host is tried again.
        /// </summary>
        public int TempoEstabilizacao { get; set; }

        public int CompareTo(HostSat other) => other == null ? -1 : Prioridade.CompareTo(other.Prioridade);

        /// <summary>
        /// The hub's address of the method: the host's url followed by the method's name.
        /// </summary>
        public string GetURLMetodo(MetodosSatDisponiveis metodo) => Url.TrimEnd('/') + "/" + metodo;

        public bool OcorreuErroUltimoPeriodo() =>
            OcorreuErro && DateTime.Now < _dataUltimoErro.AddSeconds(TempoEstabilizacao);

        public void RegistraErro()
        {
            OcorreuErro = true;
            _dataUltimoErro = DateTime.Now;
        }

        public void RemoveError()
        {
            OcorreuErro = false;
        }
    }
}
