/*
 * NotassolicitadasBll passes NotasSolicitadas operations straight through to NotassolicitadasDal:
 * update, delete by id, query and insert. Salvar returns whatever Novo_Registro returns for the
 * saved record, and callers compose further filtering on the returned query.
 */
using System.Linq;
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;

namespace Client.BLL
{
    public class NotassolicitadasBll
    {

        private readonly NotassolicitadasDal _dalNotas;

        public NotassolicitadasBll(ClientCoreDBContext db)
        {
            _dalNotas = new NotassolicitadasDal(db);
        }

        public void Atualizarnotassolicitadas(NotasSolicitadas nota)
        {
            _dalNotas.Update(nota);
        }

        public void Excluirnotassolicitadas(int id_nota)
        {
            _dalNotas.Delete(id_nota);
        }

        public IQueryable<NotasSolicitadas> Getnotassolicitadas()
        {
            return _dalNotas.GetQuery();
        }

        public NotasSolicitadas Salvar(NotasSolicitadas nota)
        {
            return _dalNotas.Novo_Registro(nota);
        }
    }
}
