/*
 * Creates, reads, updates and deletes SAP integration rows through a DAL on the caller's context.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using System.Linq;

namespace Client.BLL
{
    public class IntegracaoSapBll
    {
        public IntegracaoSapBll(ClientCoreDBContext db)
        {
            _integracaoSAPDAL = new IntegracaoSapDal(db);
        }

        private readonly IntegracaoSapDal _integracaoSAPDAL;

        public void Atualizar(IntegracaoSap integracaoSAP)
        {
            _integracaoSAPDAL.Update(integracaoSAP);
        }

        public void Excluir(int id_nota)
        {
            // The id is passed straight to the DAL's Delete with no lookup first.
            _integracaoSAPDAL.Delete(id_nota);
        }

        public IQueryable<IntegracaoSap> GetIntegracaoSAP()
        {
            return _integracaoSAPDAL.GetQuery();
        }

        public IntegracaoSap Salvar(IntegracaoSap integracaoSAP)
        {
            // Returns what the DAL's Novo_Registro gives back rather than the argument passed in.
            return _integracaoSAPDAL.Novo_Registro(integracaoSAP);
        }
    }
}
