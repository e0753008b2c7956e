/*
 * Reads, saves and updates the principal issuer record through a DAL on the caller's context.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;

namespace Client.BLL
{
    public class EmissorPrincipalBll
    {
        private readonly EmissorPrincipalDal _emissorPrincipalDal;
        public EmissorPrincipalBll(ClientCoreDBContext db)
        {
            _emissorPrincipalDal = new EmissorPrincipalDal(db);
        }

        public void AtualizaEmissorPrincipal(EmissorPrincipal emissorPrincipal)
        {
            _emissorPrincipalDal.Update(emissorPrincipal);
        }

        public EmissorPrincipal GetEmissorPrincipal()
        {
            // Takes the DAL's first row with no filter of its own; when more than one row exists,
            // which one comes back is up to the DAL.
            return _emissorPrincipalDal.GetFirstOrDefault();
        }

        public void SalvarEmissorPrincipal(EmissorPrincipal emissorPrincipal)
        {
            _emissorPrincipalDal.Save(emissorPrincipal);
        }
    }
}
