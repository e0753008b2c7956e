/*
 * Persists RetornoAutorizacoes rows keyed on id_nota through a shared ClientCoreDBContext. Reads
 * go through GetBydId or the queryable set. Novo_Registro, the int Delete and Update each end in
 * SaveChanges, so the change is committed before the call returns. Update pairs a lookup by
 * id_nota with the static copier, which overwrites the stored row's fields with the incoming ones
 * before the row is marked modified.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL
{
    public class RetornoAutorizacoesDal : IDal<RetornoAutorizacoes>
    {

        /// <summary>
        /// Shared by every method and never disposed here; its lifetime belongs to the caller that
        /// passed it in.
        /// </summary>
        private ClientCoreDBContext context;

        public RetornoAutorizacoesDal(ClientCoreDBContext db) {
            this.context = db;
        }


        /// <summary>
        /// Verifica se o objeto já existe no banco para fazer o update, 
        /// senão somente atualiza as propriedades do objeto do banco de dados a partir do passado
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="nota"></param>
        /// <returns>objeto pronto</returns>
        static RetornoAutorizacoes GetRetornoAutorizacoesDTO(RetornoAutorizacoes dto, RetornoAutorizacoes nota = null)
        {   
            // Update passes null when no stored row has the id_nota, so the values are copied onto
            // a new instance instead.
            if (nota == null) {
                nota = new RetornoAutorizacoes();
            }

            // Every listed field is overwritten from dto, including the JSON and XML payload
            // fields. A caller changing one field must therefore pass an object that already holds
            // the current values of all the others. id_nota itself is not copied.
            nota.id_produto = dto.id_produto;
            nota.data_solicitacao = dto.data_solicitacao;            
            nota.situacao = dto.situacao;
            nota.cnpj = dto.cnpj;
            nota.numeroNota = dto.numeroNota;
            nota.serie = dto.serie;
            nota.xml_enviado = dto.xml_enviado;            
            nota.jsonretornoAutorizacao = dto.jsonretornoAutorizacao;            
            nota.jsonretornoCancelamento = dto.jsonretornoCancelamento;            
            nota.jsonretornoInutilizacao = dto.jsonretornoInutilizacao;            
            nota.jsonretornoConsulta = dto.jsonretornoConsulta;            
            nota.URL_Autorizacao = dto.URL_Autorizacao;            
            nota.CodStatus = dto.CodStatus;            
            nota.ConsultaExterna = dto.ConsultaExterna;            
            nota.ConsultaExternaSincronizada = dto.ConsultaExternaSincronizada;            
            nota.data_alteracao = dto.data_alteracao;            
            nota.AutorizadaIntegrador = dto.AutorizadaIntegrador;            
            nota.StatusSincronizacaoMID = dto.StatusSincronizacaoMID;            
            nota.XmlEventoDistribuicao = dto.XmlEventoDistribuicao;            
            nota.retorno = dto.retorno;
            nota.ProximaConsulta = dto.ProximaConsulta;

            return nota;
        }

        public void Delete(int id)
        {
            // An id with no matching row is ignored: nothing is removed and no save runs.
            var not = context.RetornoAutorizacoes.Where(w => w.id_nota == id).FirstOrDefault();

            if (not != null)
            {
                context.RetornoAutorizacoes.Remove(not);

                context.SaveChanges();
            }
            
        }

        public void Delete(long id)
        {
            throw new NotImplementedException();
        }

        public void Delete(RetornoAutorizacoes bmd)
        {
            throw new NotImplementedException();
        }

        public IList<RetornoAutorizacoes> GetAll()
        {
            throw new NotImplementedException();
        }

        public RetornoAutorizacoes GetBydId(int id)
        {
            // Returns null when no row has this id_nota.
            return context.RetornoAutorizacoes.Where(f => f.id_nota == id).FirstOrDefault();
        }

        public IQueryable<RetornoAutorizacoes> GetQuery()
        {
            // Returns the set itself, so callers can compose filters that run in the database when
            // enumerated.
            return context.RetornoAutorizacoes;
        }

        public RetornoAutorizacoes Novo_Registro(RetornoAutorizacoes nota)
        {
            // Entity is the same object passed in; after SaveChanges, any database-generated
            // values are written back onto it.
            var newnota = context.RetornoAutorizacoes.Add(nota).Entity;
            context.SaveChanges();
            return newnota;
        }

        public void Save(RetornoAutorizacoes nota)
        {
            throw new NotImplementedException();
        }

        public void Update(RetornoAutorizacoes dto)
        {

            // The lookup must come first so the copy targets the instance the context is already
            // tracking for this id_nota.
            var ura = context.RetornoAutorizacoes.Where(o => o.id_nota == dto.id_nota).FirstOrDefault();

            ura = GetRetornoAutorizacoesDTO(dto, ura);

            context.RetornoAutorizacoes.Update(ura);
            context.SaveChanges();
        }
    }
}
