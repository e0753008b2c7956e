/*
 * Gives the client access to certificates by passing calls straight to CertificadoDal, which is
 * built over the context given to the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;

namespace Client.BLL
{
    public class CertificadoBll
    {
        private readonly CertificadoDal _certificadoDAL;

        public CertificadoBll(ClientCoreDBContext db)
        {
            _certificadoDAL = new CertificadoDal(db);
        }

        /// <summary>
        /// Copies the DAL's rows into a new List, whereas GetCertificados returns the DAL's result
        /// as it comes.
        /// </summary>
        public List<Certificado> GetAll()
        {
            return _certificadoDAL.GetAll().ToList();
        }

        public Certificado GetCertificadoById(int id)
        {
            return _certificadoDAL.GetBydId(id);
        }

        public IList<Certificado> GetCertificados()
        {
            return _certificadoDAL.GetAll();
        }

        public void Salvar(Certificado certificado)
        {
            _certificadoDAL.Save(certificado);
        }

        public void Update(Certificado dto)
        {
            _certificadoDAL.Update(dto);
        }
    }
}
