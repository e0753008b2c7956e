/*
 * Business logic for NotaProcessoIncompleto records, built on NotaProcessoIncompletoDal, with
 * EmitBll used to look up each record's emitter CNPJ. Both helpers are created over the same
 * ClientCoreDBContext passed to the constructor. Most methods pass straight through to the DAL.
 * The filter method is the main path. It composes conditions on the DAL query, loads the rows, and
 * adds CNPJ and a status description from the emitter data. It then filters by CNPJ in memory,
 * sorts newest first and, for pending-only calls, keeps at most 100 rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.BMD;
using Client.BLL.Models;
using Client.BMD.Context;
using Client.Common.Models;
using Client.DAL;

namespace Client.BLL
{
    public class NotaProcessoIncompletoBll
    {
        private readonly NotaProcessoIncompletoDal _dalNota;
        private readonly EmitBll _emitBLL;
        public NotaProcessoIncompletoBll(ClientCoreDBContext db)
        {
            _dalNota = new NotaProcessoIncompletoDal(db);
            _emitBLL = new EmitBll(db);
        }

        public void AtualizarNotaProcessoIncompleto(NotaProcessoIncompleto nota)
        {
            _dalNota.Update(nota);
        }

        public void ExcluirNotaProcessoIncompleto(NotaProcessoIncompleto nota)
        {
            // Delete takes an int, so Convert.ToInt32 throws if id_nota cannot be read as, or does
            // not fit in, an int.
            _dalNota.Delete(Convert.ToInt32(nota.id_nota));
        }

        public IList<NotaProcessoIncompleto> GetNotaProcessoIncompleto()
        {
            var dbResults = _dalNota.GetAll();
            // SetCount sizes the list to exactly Count slots, and AsSpan writes into its backing
            // array. The loop therefore relies on the DAL result yielding exactly Count items; 3
            // rows fill slots 0, 1 and 2.
            var bufferSize = dbResults.Count;
            var results = new List<NotaProcessoIncompleto>(bufferSize);
            System.Runtime.InteropServices.CollectionsMarshal.SetCount(results, bufferSize);
            var span = System.Runtime.InteropServices.CollectionsMarshal.AsSpan(results);
            int i = 0;
            foreach (var item in dbResults)
            {
                span[i] = item;
                i++;
            }
            return results;
        }

        /// <summary>
        /// An enum's GetHashCode returns its underlying integer, so this compares lx_status_nota
        /// with the numeric code of Enviando. The default product id is 2.
        /// </summary>
        public IList<NotaProcessoIncompleto> GetNotaProcessoIncompletoEnviando(int idProduto = 2)
        {
            var results = new List<NotaProcessoIncompleto>();

            results.AddRange(_dalNota
                                .GetAll()
                                .Where(
                                    w =>
                                        w.id_produto == idProduto &&
                                        w.lx_status_nota == StatusNotaProcessoIncompleto.Enviando.GetHashCode()));
            return results;
        }

        public IList<NotaProcessoIncompleto> GetNotaProcessoIncompletoFiltros(FiltrosNota filtros, int idProduto = 2, bool somentePendentes = false)
        {
            // The query stays an IQueryable until it is loaded, so each Where below is composed
            // into one DAL query.
            var query = _dalNota.GetQuery().Where(w => w.id_produto == idProduto);

            // Returns an empty list when the product has no rows at all, before any status or text
            // filter is applied.
            if (!query.Any()) return new List<NotaProcessoIncompleto>();

            // The status codes are read into plain int locals once, and the query conditions
            // compare against those values.
            int iPendente = StatusNotaProcessoIncompleto.Pendente.GetHashCode();
            int iEnviando = StatusNotaProcessoIncompleto.Enviando.GetHashCode();
            int iCancelado = StatusNotaProcessoIncompleto.Cancelado.GetHashCode();

            // Pending-only keeps Pendente or Enviando. The next line removes Cancelado in every
            // case, so Cancelado rows never appear.
            if (somentePendentes)
                query = query.Where(w => w.lx_status_nota == iPendente || w.lx_status_nota == iEnviando);

            query = query.Where(w => w.lx_status_nota != iCancelado);

            // A null filtros or an empty field adds no condition; each filled field adds an
            // exact-match condition.
            if (!string.IsNullOrEmpty(filtros?.Nota))
                query = query.Where(w => w.numeroNota == filtros.Nota);

            if (!string.IsNullOrEmpty(filtros?.Serie))
                query = query.Where(w => w.serie == filtros.Serie);

            if (!string.IsNullOrEmpty(filtros?.NumeroNotaSubs))
                query = query.Where(w => w.numeroNotaSubs == filtros.NumeroNotaSubs);

            if (!string.IsNullOrEmpty(filtros?.SerieSubs))
                query = query.Where(w => w.serieSubs == filtros.SerieSubs);

            var resultados = new List<NotaProcessoIncompleto>();
            // AddRange enumerates the query here, which is the point where the database is read.
            resultados.AddRange(query);
            var results = resultados;

            if (results.Count == 0) return results;

            // Distinct ids let every emitter be fetched in a single EmitBll call.
            var ids = results.Select(x => x.id_emit).Distinct().ToList();
            var emits = _emitBLL.GetEmissoresByIds(ids);

            foreach (var item in results)
            {
                // Rows with no matching emitter keep Cnpj and StatusDescricao untouched. If a CNPJ
                // filter is set, those rows are then dropped, because their Cnpj does not equal
                // it.
                if (emits.FirstOrDefault(w => w.Id_emit == item.id_emit) != null)
                {
                    item.Cnpj = emits.First(w => w.Id_emit == item.id_emit).CNPJ;

                    // Codes 1 to 4 map to StatusContingencia names; any other code leaves
                    // StatusDescricao unchanged.
                    switch (item.lx_status_nota)
                    {
                        case 1:
                            item.StatusDescricao = StatusContingencia.Pendente.ToString();
                            break;
                        case 2:
                            item.StatusDescricao = StatusContingencia.Enviando.ToString();
                            break;
                        case 3:
                            item.StatusDescricao = StatusContingencia.Concluido.ToString();
                            break;
                        case 4:
                            item.StatusDescricao = StatusContingencia.Cancelado.ToString();
                            break;
                    }
                }

            }

            // The CNPJ filter runs in memory because Cnpj is filled from emitter data, not read
            // from the note query.
            if (!string.IsNullOrEmpty(filtros?.Cnpj))
            {
                var resultados3 = new List<NotaProcessoIncompleto>();
                resultados3.AddRange(results
                        .Where(w => w.Cnpj == filtros.Cnpj));
                results = resultados3;
            }

            var resultados4 = new List<NotaProcessoIncompleto>();
            // Sorting newest first by data also decides which rows survive the 100-row cap.
            resultados4.AddRange(results.OrderByDescending(o => o.data));
            results = resultados4;

            // The cap applies only to pending-only calls; 250 matching rows become the 100 most
            // recent.
            if (somentePendentes && results.Count > 100)
            {
                var resultados5 = new List<NotaProcessoIncompleto>();
                resultados5.AddRange(results.Take(100));
                results = resultados5;
            }

            return results;
        }

        /// <summary>
        /// Same as the Enviando lookup, but for the Pendente status code.
        /// </summary>
        public IList<NotaProcessoIncompleto> GetNotaProcessoIncompletoPendente(int idProduto = 2)
        {
            var results = new List<NotaProcessoIncompleto>();

            results.AddRange(_dalNota
                                .GetAll()
                                .Where(
                                    w =>
                                        w.id_produto == idProduto &&
                                        w.lx_status_nota == StatusNotaProcessoIncompleto.Pendente.GetHashCode()));
            return results;
        }

        public IQueryable<NotaProcessoIncompleto> GetNotaProcessoIncompletoQuery()
        {
            return _dalNota.GetQuery();
        }

        public int GetProcessoIncompletoMonitoria()
        {
            // Passes the Enviando and Pendente codes and a cutoff of one hour before local now (a
            // call at 14:30 gives 13:30), and returns the DAL's integer result.
            return _dalNota.GetAllByStatusDateGratherThanInclusionDate(StatusNotaProcessoIncompleto.Enviando.GetHashCode(), StatusNotaProcessoIncompleto.Pendente.GetHashCode(), DateTime.Now.AddHours(-1));
        }

        public IQueryable<NotaProcessoIncompleto> GetQuery()
        {
            return _dalNota.GetQuery();
        }

        public void SalvarNotaProcessoIncompleto(NotaProcessoIncompleto nota)
        {
            _dalNota.Save(nota);
        }
    }
}
