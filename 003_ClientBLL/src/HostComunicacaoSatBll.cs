/*
 * Manages the list of SAT communication hosts through a DAL on the caller's context, and records
 * in the configuration when that list last changed. Salvar with a list first validates every host.
 * It then deletes stored hosts missing from the list one at a time through
 * ChecksIfHostShouldBeRemoved, updates or inserts each listed host, and stamps the configuration
 * only if something was written. UpdateNumeroSerieSatLocal edits the serial number on the host
 * whose URL contains LOCALHOST.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Client.BLL
{
    public class HostComunicacaoSatBll
    {
        private readonly ConfiguracoesBll _configuracoesBll;
        private readonly HostComunicacaoSatDal _hostComunicacaoSatTDal;

        public HostComunicacaoSatBll(ClientCoreDBContext db)
        {
            _configuracoesBll = new ConfiguracoesBll(db);
            _hostComunicacaoSatTDal = new HostComunicacaoSatDal(db);
        }

        /// <summary>
        /// Re-reads the stored hosts and deletes the first one whose id is absent from the list,
        /// returning true at once; false means every stored id is listed. Example: stored ids 1, 2
        /// and 3 with a list holding ids 2 and 0 delete 1 on the first call and 3 on the second,
        /// and the third call returns false, so a new host with id 0 never keeps a stored row.
        /// </summary>
        private bool ChecksIfHostShouldBeRemoved(IList<HostComunicacaoSat> listHostComunicacaoSatToSave)
        {
            foreach (var id in GetHostComunicacaoSat().Select(x => x.ID_hostComunicacaoSAT))
            {
                var exists = false;
                foreach (var host in listHostComunicacaoSatToSave)
                {
                    if (id == host.ID_hostComunicacaoSAT)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    _hostComunicacaoSatTDal.Delete(id);
                    return true;
                }
            }
            return false;
        }

        public void Delete(HostComunicacaoSat oHostComunicacaoSAT)
        {
            _hostComunicacaoSatTDal.Delete(oHostComunicacaoSAT);
        }

        public void Delete(int id)
        {
            _hostComunicacaoSatTDal.Delete(id);
        }

        public IList<HostComunicacaoSat> GetHostComunicacaoSat()
        {
            return _hostComunicacaoSatTDal.GetAll();
        }

        public void Salvar(HostComunicacaoSat oHostComunicacaoSAT)
        {
            _hostComunicacaoSatTDal.Save(oHostComunicacaoSAT);
        }

        public string Salvar(IList<HostComunicacaoSat> listHostComunicacaoSatToSave)
        {
            foreach (var x in listHostComunicacaoSatToSave)
            {
                // Validation runs before anything is deleted or saved: a single host with a
                // stabilization time below 1 returns the message and leaves storage unchanged.
                if (x.tempoEstabilizacao < 1)
                {
                    return "Informe a estabilização";
                }
            }
            var sucesso = false;
            // Deleting first means the stored rows end up matching the incoming list; an empty
            // incoming list deletes every host, and a deletion counts as a change.
            while (ChecksIfHostShouldBeRemoved(listHostComunicacaoSatToSave)) sucesso = true;
            foreach (var x in listHostComunicacaoSatToSave)
            {
                // A positive id marks a stored host to update; zero or a negative id marks a new
                // host to insert.
                if (x.ID_hostComunicacaoSAT > 0)
                {
                    _hostComunicacaoSatTDal.Update(x);
                }
                else
                {
                    _hostComunicacaoSatTDal.Save(x);
                }
                sucesso = true;
            }

            // The change time is stamped only when at least one host was deleted or saved, so an
            // empty list with no stored hosts leaves it unchanged.
            if (sucesso)
            {
                var oConfiguracoes = _configuracoesBll.GetConfiguracoes();
                oConfiguracoes.ultimaAlteracaoHostSAT = DateTime.Now;
                _configuracoesBll.UpdateConfiguracoes(oConfiguracoes);
            }

            return "";
        }

        public void Update(HostComunicacaoSat oHostComunicacaoSAT)
        {
            _hostComunicacaoSatTDal.Update(oHostComunicacaoSAT);
        }

        public void UpdateNumeroSerieSatLocal(string numeroSerieSat)
        {
            // Takes the first host whose url contains LOCALHOST, ignoring case under the current
            // culture; with none, the method returns without writing.
            var arrHostComunicacaoSatLocalHost = GetHostComunicacaoSat().FirstOrDefault(f =>
                f.url.Contains("LOCALHOST", StringComparison.CurrentCultureIgnoreCase));
            if (arrHostComunicacaoSatLocalHost == null)
            {
                return;
            }

            arrHostComunicacaoSatLocalHost.nroSerieSAT = numeroSerieSat;
            Update(arrHostComunicacaoSatLocalHost);
        }
    }
}
