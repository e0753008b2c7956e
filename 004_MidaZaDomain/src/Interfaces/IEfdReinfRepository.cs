/*
 * Async repository for EfdReinf entities: lists by cnpj, periodo and group, and finds or removes
 * one record using those plus tipoRegistro, idEstabelecimento and idTerceiro.
 */
using MidaZa.Domain.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IEfdReinfRepository<TEfdReinfEntity> where TEfdReinfEntity : EfdReinfEntity
    {
        /// <summary>
        /// Lists come back typed as the base EfdReinfEntity, not TEfdReinfEntity.
        /// </summary>
        Task<IList<EfdReinfEntity>> FindAsync(string cnpj, int periodo, int group);

        Task<TEfdReinfEntity> FindByKeyAsync(string cnpj, int periodo, int group, int tipoRegistro, string idEstabelecimento, string idTerceiro);

        Task InsertOrUpdateAsync(TEfdReinfEntity entity);

        Task<bool> RemoveAsync(string cnpj, int periodo, int group, int tipoRegistro, string idEstabelecimento, string idTerceiro);
    }
}
