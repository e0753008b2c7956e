/*
 * Reads and filters pending authorization rows and prepares them for display and monitoring. Rows
 * come from AutorizacoesPendentesDal and issuer data from EmitBll, both built over the same
 * context. GetContigenciaOffFiltros narrows the rows by note, series and issuer. It then builds a
 * list of at most 100 rows, led by rows still pending and topped up with pending cancellations and
 * pending voids. Issuer CNPJs and status labels are copied onto the rows. The monitoring methods
 * return counts from the DAL for fixed time windows before the current time.
 */
using System.Collections.Generic;
using System.Linq;
using Client.BMD;
using Client.BMD.Context;
using Client.Common.Models;
using MidaZa.Domain.Models;
using Client.DAL;
using Client.BLL.Models;
using System;

namespace Client.BLL
{
    public class AutorizacoesPendentesBll
    {
        private readonly AutorizacoesPendentesDal _autorizacoesPendentesDal;
        /// <summary>
        /// Used to turn issuer ids into CNPJs and to resolve a CNPJ filter into an issuer id.
        /// </summary>
        private readonly EmitBll _emitBLL;

        public AutorizacoesPendentesBll(ClientCoreDBContext db)
        {
            _autorizacoesPendentesDal = new AutorizacoesPendentesDal(db);
            _emitBLL = new EmitBll(db);
        }

        /// <summary>
        /// Loads the whole query into memory and keeps the notes whose number lies in the inclusive
        /// range. For the range 10 to 20, "15" is kept and "25" is blanked and dropped. "abc" is
        /// also kept, because a note whose number does not parse gives 0 and skips the range check.
        /// </summary>
        private static IList<AutorizacoesPendentes> GetContingenciaNFSinteticoFiltraIntervaloNumero(IQueryable<AutorizacoesPendentes> selecao, long numeroInicial, long numeroFinal)
        {
            var iniciais = selecao.ToList();

            foreach (var nota in iniciais)
            {
                long.TryParse(nota.numeroNota, out var numero);

                if (numero == 0)
                    continue;

                if (numero < numeroInicial || numero > numeroFinal)
                {
                    // Rows are marked by blanking numeroNota on the loaded objects themselves, and
                    // the filter below drops them by that empty value.
                    nota.numeroNota = "";
                }
            }

            var final = new List<AutorizacoesPendentes>();
            final.AddRange(iniciais.Where(x => x.numeroNota != ""));

            return final;
        }

        public void AtualizarAutorizacao(AutorizacoesPendentes autorizacaopendente)
        {
            _autorizacoesPendentesDal.Update(autorizacaopendente);
        }

        public void ExcluirAutorizacao(AutorizacoesPendentes aut)
        {
            // Convert.ToInt32 throws OverflowException when the id is outside the int range.
            _autorizacoesPendentesDal.Delete(Convert.ToInt32(aut.Id_autorizacao));
        }

        public IList<AutorizacoesPendentes> GetAutorizacoes()
        {
            return [.. _autorizacoesPendentesDal.GetAll()];
        }

        public AutorizacoesPendentes GetAutorizacoesById(long idAutorizacao)
        {
            return _autorizacoesPendentesDal.GetQuery().Where(x => x.Id_autorizacao == idAutorizacao).FirstOrDefault();
        }

        /// <summary>
        /// Returns up to 100 rows of one product, filled in priority order: pending first, then
        /// pending cancellation, then pending void, each taken oldest first. When none of those
        /// exist, it returns the newest 100 rows of any status instead.
        /// </summary>
        public IList<AutorizacoesPendentes> GetContigenciaOffFiltros(Filtros filtros, int idProduto = (int)TipoProduto.NFCe)
        {
            var selecao = _autorizacoesPendentesDal.GetAll().Where(w => w.Id_produto == idProduto);

           
            // No rows for the product ends the method early with an empty list.
            if (!selecao.Any())
                return new List<AutorizacoesPendentes>();

            if (!string.IsNullOrEmpty(filtros?.Nota))
            {
              var arraySelecao = new List<AutorizacoesPendentes>();
              arraySelecao.AddRange(selecao.Where(w => w.numeroNota == filtros.Nota));
              selecao =arraySelecao;
            }

            if (!string.IsNullOrEmpty(filtros?.Serie))
            {
                var arraySelecao = new List<AutorizacoesPendentes>();
                arraySelecao.AddRange(selecao.Where(w => w.serie == filtros.Serie));
                selecao =arraySelecao;
            }

            // The issuer filter also runs before the 100-row cap, through the issuer's id.
            if (!string.IsNullOrEmpty(filtros?.Cnpj))
            {
                // idEmit is null when no issuer has that CNPJ.
                var idEmit = _emitBLL.GetEmitByCNPJ(filtros.Cnpj)?.Id_emit;
                var arraySelecao = new List<AutorizacoesPendentes>();
                arraySelecao.AddRange(selecao.Where(w => w.Id_emit == idEmit));
                selecao = arraySelecao;
            }

            // Pending rows are taken oldest first so that the 100-row cap drops the newest ones.
            var selecaopendente = selecao.Where(w => w.Lx_status == (int)StatusContingencia.Pendente).OrderBy(f => f.data).ToList();

            List<AutorizacoesPendentes> finalpendente;

            int contagem =0;
            var contaitens =true;

            if (selecaopendente.Count > 100)
            {
                var ListWithOnlyNParametrsOfTable = new List<AutorizacoesPendentes>();
                ListWithOnlyNParametrsOfTable.AddRange(selecaopendente.Take(100));
                
                finalpendente = ListWithOnlyNParametrsOfTable;
            }
            else
            {
                finalpendente = [.. selecaopendente];
            }


            // Fills the free places with pending cancellations. With 70 pending and 50 pending
            // cancellations, contagem is 30, and the list reaches 100 with the 30 oldest
            // cancellations. Union also removes rows already present.
            if (finalpendente.Count < 100 )
            {
                var ListWithOnlyNParametrsOfTable = new List<AutorizacoesPendentes>();
                ListWithOnlyNParametrsOfTable.AddRange(selecao.Where(w => w.Lx_status == (int)StatusContingencia.PendenteCancelamento).OrderBy(f => f.data));

                selecaopendente = ListWithOnlyNParametrsOfTable;

                contagem = 100 - finalpendente.Count;
                var ListWithOnlyNParametrsOfTable1 = new List<AutorizacoesPendentes>();
                ListWithOnlyNParametrsOfTable1.AddRange(finalpendente.Union(selecaopendente.Take(contagem)));
                finalpendente = ListWithOnlyNParametrsOfTable1;
            }


            if (finalpendente.Count < 100)
            {
                var ListWithOnlyNParametrsOfTable = new List<AutorizacoesPendentes>();
                ListWithOnlyNParametrsOfTable.AddRange(selecao.Where(w => w.Lx_status == (int)StatusContingencia.PendenteCancelamento).OrderBy(f => f.data));

                selecaopendente = ListWithOnlyNParametrsOfTable;

                contagem = 100 - finalpendente.Count;
                var ListWithOnlyNParametrsOfTable1 = new List<AutorizacoesPendentes>();
                ListWithOnlyNParametrsOfTable1.AddRange(finalpendente.Union(selecaopendente.Take(contagem)));
                finalpendente = ListWithOnlyNParametrsOfTable1;
            }

            // Pending voids fill whatever room the cancellations left, by the same contagem
            // arithmetic.
            if (finalpendente.Count < 100)
            {
                var ListWithOnlyNParametrsOfTable = new List<AutorizacoesPendentes>();
                ListWithOnlyNParametrsOfTable.AddRange(selecao.Where(w => w.Lx_status == (int)StatusContingencia.PendenteInutilizacao).OrderBy(f => f.data));

                selecaopendente = ListWithOnlyNParametrsOfTable;

                contagem = 100 - finalpendente.Count;
                var ListWithOnlyNParametrsOfTable1 = new List<AutorizacoesPendentes>();
                ListWithOnlyNParametrsOfTable1.AddRange(finalpendente.Union(selecaopendente.Take(contagem)));
                finalpendente = ListWithOnlyNParametrsOfTable1;
            }

            // contaitens false marks the fallback case, so the result is sorted newest first
            // rather than oldest first.
            if (finalpendente.Count == 0)
            {
                contaitens = false;
                var ListWithOnlyNParametrsOfTable = new List<AutorizacoesPendentes>();
                ListWithOnlyNParametrsOfTable.AddRange(selecao.OrderByDescending(f => f.data).Take(100));

                finalpendente = ListWithOnlyNParametrsOfTable;
            }




            // In the normal case the mixed statuses are re-sorted together by date, so pending
            // rows no longer stay in front of the others.
            if(contaitens){

                var ListWithOnlyNParametrsOfTable = new List<AutorizacoesPendentes>();
                ListWithOnlyNParametrsOfTable.AddRange(finalpendente.OrderBy(o => o.data));

               selecao = ListWithOnlyNParametrsOfTable;


            }else{

                var ListWithOnlyNParametrsOfTable = new List<AutorizacoesPendentes>();
                ListWithOnlyNParametrsOfTable.AddRange(finalpendente.OrderByDescending(o => o.data));

               selecao = ListWithOnlyNParametrsOfTable;

            }



            var final = selecao.ToList();

            if (final.Count == 0)
                return final;

            // Looks up each issuer once per distinct id instead of once per row.
            var ids = final.Select(x => x.Id_emit).Distinct().ToList();

            var emitentes = _emitBLL.GetEmissoresByIds(ids);


            foreach (var item in final)
            {
                // Rows whose issuer is not found keep their Cnpj and StatusDescricao unchanged.
                if (emitentes.FirstOrDefault(w => w.Id_emit == item.Id_emit) == null)
                    continue;

                item.Cnpj = emitentes.First(w => w.Id_emit == item.Id_emit).CNPJ;

                // The four enum statuses use their enum names, and codes 11 to 14 and 21 to 24 get
                // fixed text labels. Any other status leaves StatusDescricao unset.
                switch (item.Lx_status)
                {
                    case (int)StatusContingencia.Pendente:
                        item.StatusDescricao = StatusContingencia.Pendente.ToString();
                        break;
                    case (int)StatusContingencia.Enviando:
                        item.StatusDescricao = StatusContingencia.Enviando.ToString();
                        break;
                    case (int)StatusContingencia.Encaminhado:
                        item.StatusDescricao = StatusContingencia.Encaminhado.ToString();
                        break;
                    case (int)StatusContingencia.Cancelado:
                        item.StatusDescricao = StatusContingencia.Cancelado.ToString();
                        break;
                    case 11:
                        item.StatusDescricao = "Cancelamento Pendente";
                        break;
                    case 12:
                        item.StatusDescricao = "Enviando Cancelamento";
                        break;
                    case 13:
                        item.StatusDescricao = "Cancelamento Enviado";
                        break;
                    case 14:
                        item.StatusDescricao = "Cancelamento Cancelado";
                        break;
                    case 21:
                        item.StatusDescricao = "Inutilização Pendente";
                        break;
                    case 22:
                        item.StatusDescricao = "Enviando Inutilização";
                        break;
                    case 23:
                        item.StatusDescricao = "Inutilização Enviada";
                        break;
                    case 24:
                        item.StatusDescricao = "Inutilização Cancelada";
                        break;
                }
            }

            // The rows left are the issuer's already; this keeps those whose issuer was found.
            if (!string.IsNullOrEmpty(filtros?.Cnpj))
            {
                var arraySelecao = new List<AutorizacoesPendentes>();
                arraySelecao.AddRange(final.Where(w => w.Cnpj == filtros.Cnpj));
                final = arraySelecao;
                
            }

            return final;
        }


        /// <summary>
        /// Counts NFCe rows in the sending or pending status, with DateTime.Now minus 4 hours
        /// passed to the DAL as the time limit.
        /// </summary>
        public int GetContingenciaMonitoria()
        {
            return _autorizacoesPendentesDal.GetAllByProductStatusDateGratherThanInclusionDate((int)TipoProduto.NFCe,
                (int)StatusContingencia.Enviando, (int)StatusContingencia.Pendente, DateTime.Now.AddHours(-4));
        }

        /// <summary>
        /// Throws NullReferenceException when no issuer has the given CNPJ, because FirstOrDefault
        /// yields null before Id_emit is read. It keeps only pending or sending rows of that issuer
        /// and product.
        /// </summary>
        public IList<AutorizacoesPendentes> GetContingenciaNFSintetico(int idProduto, string Cnpj, string serie, DateTime dataIni, DateTime dataFim, string numeroInicial, string numeroFinal)
        {
            var Id_emit = _emitBLL.GetEmissores().FirstOrDefault(f => f.CNPJ == Cnpj).Id_emit;
            var iPendente = (int) StatusContingencia.Pendente;
            var iEnviando = (int) StatusContingencia.Enviando;

            var selecao = _autorizacoesPendentesDal.GetQuery().Where(w => w.Id_produto == idProduto &&
                                                                          (w.Lx_status == iPendente || w.Lx_status == iEnviando) &&
                                                                          w.Id_emit == Id_emit);

            if (!string.IsNullOrEmpty(serie))
                selecao = selecao.Where(w => w.serie == serie);

            long.TryParse(numeroInicial, out var lNumeroInicial);
            long.TryParse(numeroFinal, out var lNumeroFinal);

            // The number range is used only when both numbers parse to values above zero and a
            // series is given, and in that case the date range is ignored. Otherwise rows are kept
            // whose date lies between dataIni and dataFim inclusive. For example, numeroInicial
            // "abc" parses to 0, so the date range applies.
            if (lNumeroInicial <= 0 || lNumeroFinal <= 0 || string.IsNullOrEmpty(serie))
                selecao = selecao.Where(w => w.data >= dataIni && w.data <= dataFim);
            else
                selecao = GetContingenciaNFSinteticoFiltraIntervaloNumero(selecao, lNumeroInicial, lNumeroFinal).AsQueryable();

            return selecao.ToList();
        }

        /// <summary>
        /// Returns every row of the product, whatever its status, sorted by the numeric status
        /// code. CNPJ and status labels are filled by the same rules as in
        /// GetContigenciaOffFiltros.
        /// </summary>
        public IList<AutorizacoesPendentes> GetContingenciaOff(int idProduto = (int)TipoProduto.NFCe)
        {
            var selecao = _autorizacoesPendentesDal.GetAll().Where(w => w.Id_produto == idProduto)
                .OrderBy(o => o.Lx_status).ToList();

            var emitentes = _emitBLL.GetEmissores().ToList();

            foreach (var item in selecao)
            {
                if (emitentes.FirstOrDefault(w => w.Id_emit == item.Id_emit) == null)
                    continue;

                item.Cnpj = emitentes.First(w => w.Id_emit == item.Id_emit).CNPJ;

                switch (item.Lx_status)
                {
                    case (int)StatusContingencia.Pendente:
                        item.StatusDescricao = StatusContingencia.Pendente.ToString();
                        break;
                    case (int)StatusContingencia.Enviando:
                        item.StatusDescricao = StatusContingencia.Enviando.ToString();
                        break;
                    case (int)StatusContingencia.Encaminhado:
                        item.StatusDescricao = StatusContingencia.Encaminhado.ToString();
                        break;
                    case (int)StatusContingencia.Cancelado:
                        item.StatusDescricao = StatusContingencia.Cancelado.ToString();
                        break;
                    case 11:
                        item.StatusDescricao = "Cancelamento Pendente";
                        break;
                    case 12:
                        item.StatusDescricao = "Enviando Cancelamento";
                        break;
                    case 13:
                        item.StatusDescricao = "Cancelamento Enviado";
                        break;
                    case 14:
                        item.StatusDescricao = "Cancelamento Cancelado";
                        break;
                    case 21:
                        item.StatusDescricao = "Inutilização Pendente";
                        break;
                    case 22:
                        item.StatusDescricao = "Enviando Inutilização";
                        break;
                    case 23:
                        item.StatusDescricao = "Inutilização Enviada";
                        break;
                    case 24:
                        item.StatusDescricao = "Inutilização Cancelada";
                        break;
                }
            }

            return selecao;
        }

        /// <summary>
        /// Uses the GuardaNFCe product and a 12-hour window, unlike the 4-hour monitoring count.
        /// </summary>
        public int GetGuardaMonitoria()
        {
            return _autorizacoesPendentesDal.GetAllByProductStatusDateGratherThanInclusionDate((int)TipoProduto.GuardaNFCe,
                (int)StatusContingencia.Enviando, (int)StatusContingencia.Pendente, DateTime.Now.AddHours(-12));
        }


        /// <summary>
        /// Counts NFCe rows in the four pending or sending cancellation and void statuses, using a
        /// one-hour window.
        /// </summary>
        public int GetInutilizacaoCancelamentoMonitoria()
        {
            return _autorizacoesPendentesDal.GetInutilizacaoCancelamento((int)TipoProduto.NFCe,
                (int)StatusContingencia.EnviandoCancelamento, (int)StatusContingencia.PendenteCancelamento,
                (int)StatusContingencia.EnviandoInutilizacao, (int)StatusContingencia.PendenteInutilizacao,
                DateTime.Now.AddHours(-1));
        }

        /// <summary>
        /// Returns the query without running it, so callers can add filters that run as a single
        /// query.
        /// </summary>
        public IQueryable<AutorizacoesPendentes> GetQuery()
        {
            return _autorizacoesPendentesDal.GetQuery();
        }

        public IQueryable<AutorizacoesPendentes> QueryContingenciaOff(
            int idProduto = (int)TipoProduto.NFCe)
        {
            return _autorizacoesPendentesDal.GetQuery().Where(w => w.Id_produto == idProduto);
        }
    }
}
