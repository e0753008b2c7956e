/*
 * Persists NotasSolicitadas rows keyed on id_nota through a ClientCoreDBContext shared by every
 * method. Update loads the stored row by id_nota, copies the incoming field values onto it through
 * the static copier, then marks it modified. Novo_Registro, the int Delete and Update each end in
 * SaveChanges, so every successful call commits on its own and leaves nothing pending for the
 * caller.
 */
using Client.BMD;
using Client.BMD.Contracts;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL
{
    public class NotassolicitadasDal : IDal<NotasSolicitadas>
    {

        /// <summary>
        /// Supplied by the caller and used by every method; this class never disposes it, so its
        /// lifetime belongs to whoever created it.
        /// </summary>
        private ClientCoreDBContext context;

        public NotassolicitadasDal(ClientCoreDBContext db) {
            this.context = db;
        }

        /// <summary>
        /// Verifica se o objeto já existe no banco para fazer o update, 
        /// senão somente atualiza as propriedades do objeto do banco de dados a partir do passado
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="nota"></param>
        /// <returns>objeto pronto</returns>
        static NotasSolicitadas GetnotassolicitadasDTO(NotasSolicitadas dto, NotasSolicitadas nota = null)
        {   
            // Update passes null when no stored row matches, so a new instance receives the copied
            // values instead.
            if (nota == null) {
                nota = new NotasSolicitadas();
            }

            // id_nota is not copied, so the target keeps its own key; every other listed field is
            // overwritten from dto, nulls included.
            nota.id_produto = dto.id_produto;
            nota.data_solicitacao = dto.data_solicitacao;
            nota.data_finalizacao = dto.data_finalizacao;
            nota.erro = dto.erro;
            nota.cnpj = dto.cnpj;
            nota.numeroNota = dto.numeroNota;
            nota.serie = dto.serie;
            nota.chaveNFCe = dto.chaveNFCe;
            nota.Tempo_Processamento = dto.Tempo_Processamento;
            
            return nota;
        }

        public void Delete(int id)
        {
            // An id with no row is ignored: nothing is removed and no save runs.
            var not = context.notassolicitadas.Where(w => w.id_nota == id).FirstOrDefault();

            if (not != null)
            {
                context.notassolicitadas.Remove(not);

                context.SaveChanges();
            }

        }

        public void Delete(long id)
        {
            throw new NotImplementedException();
        }

        public void Delete(NotasSolicitadas bmd)
        {
            throw new NotImplementedException();
        }

        public IList<NotasSolicitadas> GetAll()
        {
            throw new NotImplementedException();
        }

        public NotasSolicitadas GetBydId(int id)
        {
            return context.notassolicitadas.Where(f => f.id_nota == id).FirstOrDefault();
        }

        /// <summary>
        /// Returns the set itself, so filters that callers add are translated and run in the
        /// database when the query is enumerated.
        /// </summary>
        public IQueryable<NotasSolicitadas> GetQuery()
        {
            return context.notassolicitadas;
        }

        public NotasSolicitadas Novo_Registro(NotasSolicitadas nota)
        {
            // Add returns an entry whose Entity is the object passed in; after SaveChanges, any
            // values the database generates for it are written back onto that same object.
            var newnota = context.notassolicitadas.Add(nota).Entity;
            context.SaveChanges();
            return newnota;
        }

        public void Save(NotasSolicitadas nota)
        {
            throw new NotImplementedException();
        }

        public void Update(NotasSolicitadas dto)
        {

            // Loads the tracked row by the argument's id_nota, so the copy below lands on the
            // instance the context already tracks.
            var ura = context.notassolicitadas.Where(o => o.id_nota == dto.id_nota).FirstOrDefault();

            ura = GetnotassolicitadasDTO(dto, ura);

            context.notassolicitadas.Update(ura);
            context.SaveChanges();
        }
    }
}
