using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Client.DAL
{
    /// <summary>
    /// Repository over requisicaoIntegrador keyed by Id_requisicaoIntegrador. Add, Delete and
    /// Update each commit immediately.
    /// </summary>
    public class RequisicaoIntegradorDal : IRepository<RequisicaoIntegrador>
    {
        private ClientCoreDBContext context;

        public RequisicaoIntegradorDal(ClientCoreDBContext db)
        {
            this.context = db;
        }
        /// <summary>
        /// Verifica se o objeto já existe no banco para fazer o update, 
        /// senão somente atualiza as propriedades do objeto do banco de dados a partir do passado
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="requisicaoIntegrador"></param>
        /// <returns>objeto pronto</returns>
        static RequisicaoIntegrador GetRequisicaoIntegradorDTO(RequisicaoIntegrador dto, RequisicaoIntegrador requisicaoIntegrador = null)
        {
            // Id_requisicaoIntegrador is not copied, so a new instance built here keeps its
            // default key. Every listed field is overwritten, including with null, so a partly
            // filled dto clears the other columns.
            if (requisicaoIntegrador == null)
                requisicaoIntegrador = new RequisicaoIntegrador();

            requisicaoIntegrador.Identificador = dto.Identificador;
            requisicaoIntegrador.DataEnvio = dto.DataEnvio;
            requisicaoIntegrador.XmlEnvio = dto.XmlEnvio;
            requisicaoIntegrador.DataRecebimento = dto.DataRecebimento;
            requisicaoIntegrador.NSU = dto.NSU;
            requisicaoIntegrador.XmlRecebido = dto.XmlRecebido;
            requisicaoIntegrador.ID_parent = dto.ID_parent;
            requisicaoIntegrador.Status = dto.Status;
            requisicaoIntegrador.Id_json = dto.Id_json;
            requisicaoIntegrador.Id_nota = dto.Id_nota;
            requisicaoIntegrador.SincronizadoMID = dto.SincronizadoMID;

            return requisicaoIntegrador;
        }
        /// <summary>
        /// Add um Entity no UnitOfWork
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public RequisicaoIntegrador Add(RequisicaoIntegrador dto)
        {
            var novo = context.requisicaoIntegrador.Add(dto).Entity;
            context.SaveChanges();
            return novo;
        }
        /// <summary>
        /// Deleta um Entity no UnitOfWork
        /// </summary>
        /// <param name="entityObject"></param>
        public RequisicaoIntegrador Delete(RequisicaoIntegrador entityObject)
        {
            RequisicaoIntegrador retorno = null;

            // Matches by key only, so entityObject may be a detached copy and only the tracked row
            // is removed. Returns null and skips SaveChanges when no row matches.
            var requisicaoIntegrador = context.requisicaoIntegrador.Where(o => o.Id_requisicaoIntegrador == entityObject.Id_requisicaoIntegrador).FirstOrDefault();

            if (requisicaoIntegrador != null)
            {
                retorno = context.requisicaoIntegrador.Remove(requisicaoIntegrador).Entity;
                context.SaveChanges();
            }

            return retorno;
        }
        /// <summary>
        /// Consulta Entities do Entity passado como parâmetro, usando as expressões como referência
        /// </summary>
        /// <param name="expression"></param>
        /// <returns>Colletion de RequisicaoIntegrador</returns>
        public IEnumerable<RequisicaoIntegrador> Get(Func<RequisicaoIntegrador, bool> expression)
        {
            // The predicate is a Func, so Where runs in memory: all rows are loaded and then
            // filtered, with nothing translated to SQL. Copying into a list runs the query once,
            // here.
            List<RequisicaoIntegrador> lista = new List<RequisicaoIntegrador>();
            lista.AddRange(context.requisicaoIntegrador.Where(expression));
            IEnumerable<RequisicaoIntegrador> resultado = new EntityCollection<RequisicaoIntegrador>(lista);

            return resultado;
        }
        /// <summary>
        /// Returns the DbSet unexecuted. Callers compose filters that are translated to SQL and run
        /// when enumerated against this context.
        /// </summary>
        public IQueryable<RequisicaoIntegrador> GetQuery()
        {
            return context.requisicaoIntegrador;
        }
        /// <summary>
        /// Faz o update de um Entity no UOW
        /// </summary>
        /// <param name="dto"></param>
        public void Update(RequisicaoIntegrador dto)
        {
            // Null when no row matches. The copy then creates a new instance without the caller's
            // key, and that instance is passed to Update.
            var requisicao = context.requisicaoIntegrador.Where(o => o.Id_requisicaoIntegrador == dto.Id_requisicaoIntegrador).FirstOrDefault();
            requisicao = GetRequisicaoIntegradorDTO(dto, requisicao);
            context.Update(requisicao);
            context.SaveChanges();
        }
    }
}
