/*
 * Persists NotaProcessoIncompleto rows through the injected context. Save stamps DataInclusao with
 * the local clock before inserting. Update loads the row by id_nota and overwrites its fields from
 * the incoming object. One query counts rows in the database by two status codes and a date
 * cutoff.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL
{
    public class NotaProcessoIncompletoDal : IDal<NotaProcessoIncompleto>
    {
        private ClientCoreDBContext dt;

        public NotaProcessoIncompletoDal(ClientCoreDBContext db)
        {
            dt = db;
        }

        /// <summary>
        /// Copies fifteen fields but not id_nota, so a found row keeps its key. DataInclusao is
        /// copied too, so Update replaces the stamp that Save set with whatever the caller sends.
        /// </summary>
        private static NotaProcessoIncompleto GetNotaProcessoIncompletoDTO(NotaProcessoIncompleto dto, NotaProcessoIncompleto nota = null)
        {
            if (nota == null) { nota = new NotaProcessoIncompleto(); }

            nota.id_produto = dto.id_produto;
            nota.data = dto.data;
            nota.numeroNota = dto.numeroNota;
            nota.serie = dto.serie;
            nota.lx_status_nota = dto.lx_status_nota;
            nota.id_emit = dto.id_emit;
            nota.tpAmb = dto.tpAmb;
            nota.Controle_Retorno_PDV = dto.Controle_Retorno_PDV;
            nota.URL_Autorizacao = dto.URL_Autorizacao;
            nota.StatusSincronizacaoSAP = dto.StatusSincronizacaoSAP;
            nota.DataProximaConsulta = dto.DataProximaConsulta;
            nota.StatusOcorrenciaClient = dto.StatusOcorrenciaClient;
            nota.serieSubs = dto.serieSubs;
            nota.numeroNotaSubs = dto.numeroNotaSubs;
            nota.DataInclusao = dto.DataInclusao;

            return nota;
        }

        public void Delete(int id)
        {
            // An unknown id skips both the removal and SaveChanges.
            var notaDelete = dt.notaProcessoIncompleto.Where(w => w.id_nota == id).FirstOrDefault();
            if (notaDelete != null)
            {
                dt.notaProcessoIncompleto.Remove(notaDelete);
                dt.SaveChanges();
            }
        }

        public void Delete(long id)
        {
            throw new System.NotImplementedException();
        }

        public void Delete(NotaProcessoIncompleto bmd)
        {
            throw new System.NotImplementedException();
        }

        public IList<NotaProcessoIncompleto> GetAll()
        {
            var lstResult = new List<NotaProcessoIncompleto>();
            lstResult.AddRange(dt.notaProcessoIncompleto);
            return lstResult;
        }

        /// <summary>
        /// Returns a count, computed by the database, of rows whose lx_status_nota equals either
        /// status and whose data, not DataInclusao, is strictly earlier than date. Example: with
        /// statuses 1 and 2 and a cutoff at noon, a status-2 row dated 11:00 counts, but a row
        /// dated exactly noon or a row with status 3 does not.
        /// </summary>
        public int GetAllByStatusDateGratherThanInclusionDate(int statusEnviando, int statusPendente, DateTime date)
        {
            return dt.notaProcessoIncompleto.Where(w => (w.lx_status_nota == statusEnviando || w.lx_status_nota == statusPendente)
                && w.data < date ).Count();
        }

        public NotaProcessoIncompleto GetBydId(int id)
        {
            return dt.notaProcessoIncompleto.FirstOrDefault(f => f.id_nota == id);
        }

        public IQueryable<NotaProcessoIncompleto> GetQuery()
        {
            return dt.notaProcessoIncompleto;
        }

        public void Save(NotaProcessoIncompleto nota)
        {
            // DateTime.Now is local time, and it overwrites any DataInclusao the caller set.
            nota.DataInclusao = DateTime.Now;
            dt.notaProcessoIncompleto.Add(nota);
            dt.SaveChanges();
        }

        public void Update(NotaProcessoIncompleto dto)
        {
            var nota = dt.notaProcessoIncompleto.Where(o => o.id_nota == dto.id_nota).FirstOrDefault();

            nota = GetNotaProcessoIncompletoDTO(dto, nota);

            dt.notaProcessoIncompleto.Update(nota);
            dt.SaveChanges();
        }
    }
}
