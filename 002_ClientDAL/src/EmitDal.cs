/*
 * Manages the emit table through a shared ClientCoreDBContext, and every write saves immediately.
 * Update does not push the caller's object straight to the context. It loads the stored row by
 * Id_emit, copies the caller's fields onto it with GetEmissorByEmit, and then saves that row.
 * GetQuery hands out the DbSet itself, so callers can compose further queries that run in the
 * database.
 */
using Client.BMD;
using Client.BMD.Context;
using Client.DAL.Contracts;
using Microsoft.EntityFrameworkCore;

namespace Client.DAL
{
    public class EmitDal : IDal<Emit>
    {

        private readonly ClientCoreDBContext di;

        public EmitDal(ClientCoreDBContext db)
        {
            di = db;
        }

        /// <summary>
        /// Copies the listed fields from dto onto emissor, or onto a new Emit when emissor is null.
        /// Id_emit is not among them, so a loaded row keeps its own key. A field added to Emit must
        /// also be added here, or Update will leave it unchanged.
        /// </summary>
        private static Emit GetEmissorByEmit(Emit dto, Emit? emissor = null)
        {
            if (emissor == null)
                emissor = new Emit();
            emissor.CNPJ = dto.CNPJ;
            emissor.xNome = dto.xNome;
            emissor.xFant = dto.xFant;
            emissor.dadosEmissor = dto.dadosEmissor;
            emissor.Indica_Usuario_Autenticacao = dto.Indica_Usuario_Autenticacao;          
            emissor.Lx_Tipo_Filial = dto.Lx_Tipo_Filial;
            emissor.Indica_Emissor = dto.Indica_Emissor;
            emissor.xLgr = dto.xLgr;
            emissor.nro = dto.nro;
            emissor.xCpl = dto.xCpl;
            emissor.xBairro = dto.xBairro;
            emissor.xMun = dto.xMun;
            emissor.CEP = dto.CEP;
            emissor.IE = dto.IE;
            emissor.IM = dto.IM;
            emissor.cRegTrib = dto.cRegTrib;
            emissor.indRatISSQN = dto.indRatISSQN;
            emissor.Id_emissorPrincipal = dto.Id_emissorPrincipal;
            emissor.UF = dto.UF;
            emissor.ValidadeCertificado = dto.ValidadeCertificado;
            emissor.Permite_Contingencia = dto.Permite_Contingencia;
            emissor.Permite_CFe_SAT = dto.Permite_CFe_SAT;
            emissor.UtilizaNovaRegraNT = dto.UtilizaNovaRegraNT;
            emissor.dataAlteracao = dto.dataAlteracao;
            emissor.Central_Contingencia = dto.Central_Contingencia;
            emissor.Logo_Imagem = dto.Logo_Imagem;
            emissor.NFCe = dto.NFCe;
            emissor.NFe = dto.NFe;
            emissor.CFe = dto.CFe;
            emissor.NFe_Entrada = dto.NFe_Entrada;
            emissor.Estado_Utiliza_CFe_SAT = dto.Estado_Utiliza_CFe_SAT;
            emissor.AssCFe = dto.AssCFe;
            emissor.Utiliza_Integrador_Sefaz = dto.Utiliza_Integrador_Sefaz;
            emissor.ChaveAcessoValidador = dto.ChaveAcessoValidador;
            emissor.PrivateKey = dto.PrivateKey;
            emissor.PublicKey = dto.PublicKey;
            return emissor;
        }

        #region Crud Padrão

        public void Delete(long id)
        {
            // Looks the row up first, so an unknown id does nothing instead of reaching Remove.
            Emit? dto = di.emit.Where(o => o.Id_emit == id).FirstOrDefault();
            if (dto != null)
            {
                di.emit.Remove(dto);
                di.SaveChanges();
            }
        }
        public void Delete(Emit emissor)
        {
            // Removing a detached object makes the context attach it by its key, so the passed
            // object needs its Id_emit set for the right row to be deleted.
            di.emit.Remove(emissor);
            di.SaveChanges();
        }
        public void Delete(int id)
        {
            throw new NotImplementedException();
        }

        public IList<Emit> GetAll()
        {
            List<Emit> dtoQuery = new List<Emit>();
            // Enumerating the DbSet loads the whole table into a new list.
            dtoQuery.AddRange(di.emit);
            return dtoQuery;
        }
        public Emit? GetByCnpj(string cnpj)
        {
            // Exact match on CNPJ as stored; returns null when no row matches.
            return di.emit.Where(w => w.CNPJ == cnpj).FirstOrDefault();
        }
        public Emit? GetBydId(int id)
        {
            return di.emit.Where(x => x.Id_emit == id).FirstOrDefault();
        }

        /// <summary>
        /// Ele traz a configuração unica da tabela emit
        /// </summary>
        /// <returns></returns>
        public Emit? GetByIndicaAutorizacao()
        {
            // No filter or ordering is applied: returns the first row the database gives, or null.
            return di.emit.FirstOrDefault();
        }

        public IQueryable<Emit> GetQuery()
        {
            return di.emit;
        }

        public void Save(Emit emissor)
        {
            di.emit.Add(emissor);
            di.SaveChanges();
        }
        public void Update(Emit emit)
        {
            // If no stored row has this Id_emit, dto is null and GetEmissorByEmit builds a fresh
            // Emit instead.
            var dto = di.emit.Where(o => o.Id_emit == emit.Id_emit).FirstOrDefault();
            dto = GetEmissorByEmit(emit, dto);
            di.emit.Update(dto);
            di.SaveChanges();
        }

        #endregion
    }
}
