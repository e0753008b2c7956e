/*
 * Gives CRUD access to the autorizacoesPendentes set, plus two counting queries filtered by
 * product, status codes and a cutoff date. Each write is saved at once. Update loads the stored
 * row by Id_autorizacao and copies the incoming values onto it through the private helper. The
 * Delete overloads that take a long or an entity both end in the int overload.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System;
using System.Linq;

namespace Client.DAL
{
   public class AutorizacoesPendentesDal : IDal<AutorizacoesPendentes>
   {
       private ClientCoreDBContext cz;

       public AutorizacoesPendentesDal(ClientCoreDBContext db)
       {
           cz = db;
       }

       /// <summary>
       /// Copies every listed column from dto but not Id_autorizacao, so an existing row keeps its
       /// key. With no target, a new instance is filled and returned.
       /// </summary>
       private static AutorizacoesPendentes GetautorizacoesPendentesDTO(AutorizacoesPendentes dto, AutorizacoesPendentes autorizacao = null)
       {
           autorizacao = autorizacao ?? new AutorizacoesPendentes();

           autorizacao.data = dto.data;
           autorizacao.Id_emit = dto.Id_emit;
           autorizacao.Id_produto = dto.Id_produto;
           autorizacao.Lx_status = dto.Lx_status;
           autorizacao.numeroNota = dto.numeroNota;
           autorizacao.serie = dto.serie;
           autorizacao.xml = dto.xml;
           autorizacao.retorno = dto.retorno;
           autorizacao.dataLimite = dto.dataLimite;
           autorizacao.json_canc_inut = dto.json_canc_inut;
           autorizacao.Evento_XML = dto.Evento_XML;
           autorizacao.Consulta_Status = dto.Consulta_Status;
           autorizacao.retorno_SAT = dto.retorno_SAT;
           autorizacao.email_SAT = dto.email_SAT;
           autorizacao.Permite_Inutilizar_Contingencia = dto.Permite_Inutilizar_Contingencia;
           autorizacao.URL_Autorizacao = dto.URL_Autorizacao;
           autorizacao.DataProximaConsulta = dto.DataProximaConsulta;
           autorizacao.StatusSincronizacaoSAP = dto.StatusSincronizacaoSAP;
           autorizacao.StatusOcorrenciaClient = dto.StatusOcorrenciaClient;

           return autorizacao;
       }

       public void Delete(int id)
       {
           var aut = cz.autorizacoesPendentes.Where(w => w.Id_autorizacao == id).FirstOrDefault();
           if (aut != null)
           {
               cz.autorizacoesPendentes.Remove(aut);
               cz.SaveChanges();
           }
       }

       public System.Collections.Generic.IList<AutorizacoesPendentes> GetAll()
       {
           var lista = new System.Collections.Generic.List<AutorizacoesPendentes>();
           lista.AddRange(cz.autorizacoesPendentes.ToList());
           return lista;
       }

       /// <summary>
       /// Counts, in the database, rows of the given product whose Lx_status equals either status
       /// and whose data is strictly before date. For product 5, statuses 1 and 2 and date D, a row
       /// with Lx_status 2 and data one second before D is counted. A row whose data equals D, or
       /// whose Lx_status is 3, is not.
       /// </summary>
       public int GetAllByProductStatusDateGratherThanInclusionDate(int product, int statusEnviando, int statusPendente, DateTime date)
       {
           var lista = cz.autorizacoesPendentes.Where(w => w.Id_produto == product
                                                               && (w.Lx_status == statusEnviando || w.Lx_status == statusPendente)
                                                               && w.data < date).Count();
           return lista;
       }

       public AutorizacoesPendentes GetBydId(int id)
       {
           var lista = cz.autorizacoesPendentes.Where(f => f.Id_autorizacao == id).FirstOrDefault();
           return lista;
       }

       /// <summary>
       /// Uses the same filter shape as the method above but accepts four status values. The result
       /// is a count, not a list.
       /// </summary>
       public int GetInutilizacaoCancelamento(int product, int statusCancelamentoEnviando, int statusCancelamentoPendente, int statusInutilizacaoEnviando, int statusInutilizacaoPendente, DateTime date)
       {
           var lista = cz.autorizacoesPendentes.Where(w => w.Id_produto == product
                                                               && (w.Lx_status == statusCancelamentoEnviando || w.Lx_status == statusCancelamentoPendente || w.Lx_status == statusInutilizacaoEnviando || w.Lx_status == statusInutilizacaoPendente)
                                                               && w.data < date).Count();
           return lista;
       }

       public IQueryable<AutorizacoesPendentes> GetQuery()
       {
           return cz.autorizacoesPendentes;
       }

       public void Save(AutorizacoesPendentes aut)
       {
           cz.autorizacoesPendentes.Add(aut);
           cz.SaveChanges();
       }

       public void Update(AutorizacoesPendentes dto)
       {
           var autorizacoesPendentes = cz.autorizacoesPendentes.Where(o => o.Id_autorizacao == dto.Id_autorizacao).FirstOrDefault();
           // With no matching row, the helper returns a new instance built from dto, which then
           // goes to Update.
           autorizacoesPendentes = GetautorizacoesPendentesDTO(dto, autorizacoesPendentes);
           cz.autorizacoesPendentes.Update(autorizacoesPendentes);
           cz.SaveChanges();
       }

       public void Delete(long id) => Delete((int)id);
       /// <summary>
       /// Only the entity's Id_autorizacao is used, and the row is reloaded before removal.
       /// </summary>
       public void Delete(AutorizacoesPendentes bmd) => Delete(bmd.Id_autorizacao);
   }
}
