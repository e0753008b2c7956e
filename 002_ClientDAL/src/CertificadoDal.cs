/*
 * Gives CRUD access to the certificado set, and each write is saved at once. The two Delete paths
 * differ. The id overload wraps any failure from the lookup or the save in an
 * InvalidOperationException and keeps the original as the inner exception. The entity overload
 * lets exceptions pass unchanged.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using System;
using System.Linq;

namespace Client.DAL
{
    public class CertificadoDal : IDal<Certificado>
    {
        private ClientCoreDBContext da;

        public CertificadoDal(ClientCoreDBContext db)
        {
            da = db;
        }

        /// <summary>
        /// Copies IdCertificado, Senha, CNPJRaiz, NumeroSerie, Conteudo, Chave and Vetor from dto
        /// onto the target, and creates the target if it is null.
        /// </summary>
        private static Certificado GetCertificadoDTO(Certificado dto, Certificado certificado = null)
        {
            certificado = certificado ?? new Certificado();

            certificado.IdCertificado = dto.IdCertificado;
            certificado.Senha = dto.Senha;
            certificado.CNPJRaiz = dto.CNPJRaiz;
            certificado.NumeroSerie = dto.NumeroSerie;
            certificado.Conteudo = dto.Conteudo;
            certificado.Chave = dto.Chave;
            certificado.Vetor = dto.Vetor;

            return certificado;
        }

        public void Delete(int id)
        {
            try
            {
                var c = GetBydId(id);
                if (c != null)
                {
                    da.certificado.Remove(c);
                    da.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // The message is fixed, so callers find the actual cause in InnerException.
                throw new InvalidOperationException("Falha ao deletar Certificado.", ex);
            }
        }

        public void Delete(Certificado dto)
        {
            var certificado = da.certificado.Where(o => o.IdCertificado == dto.IdCertificado).FirstOrDefault();
            if (certificado != null)
            {
                da.certificado.Remove(certificado);
                da.SaveChanges();
            }
        }

        public System.Collections.Generic.IList<Certificado> GetAll()
        {
            // Materializes every row in one query, and an empty table gives an empty list.
            return da.certificado.ToList();
        }

        public Certificado GetBydId(int id)
        {
            var c = da.certificado.Where(f => f.IdCertificado == id).FirstOrDefault();
            return c;
        }

        public void Save(Certificado certificado)
        {
            da.certificado.Add(certificado);
            da.SaveChanges();
        }

        public void Update(Certificado dto)
        {
            var certificado = da.certificado.Where(o => o.IdCertificado == dto.IdCertificado).FirstOrDefault();
            certificado = GetCertificadoDTO(dto, certificado);
            da.certificado.Update(certificado);
            da.SaveChanges();
        }

        /// <summary>
        /// Goes through Delete(int), so it gets the same exception wrapping.
        /// </summary>
        public void Delete(long id) => Delete((int)id);
        public IQueryable<Certificado> GetQuery() => da.certificado;
    }
}
