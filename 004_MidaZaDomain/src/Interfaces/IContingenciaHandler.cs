/*
 * Async contingency checks for an emitter: whether its UF allows contingency, whether a client is
 * already under it, and which TipoContingencia applies to a payload.
 */
using MidaZa.Domain.Interfaces.RequestPayload;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.Response;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IContingenciaHandler
    {
        Task<bool> AllowUfContingenciaAsync(DataEmissor dataEmissor);
        Task<bool> CheckClientIsUnderContingenciaAsync(ICustomData payload, DataEmissor dataEmissor);
        Task<TipoContingencia> CheckContingenciaAsync(ICustomData payload, DataEmissor dataEmissor);
        /// <summary>
        /// Switches contingency on or off for one cnpj; false turns it off, and the outcome comes
        /// back as a ContingenciaResponse.
        /// </summary>
        Task<ContingenciaResponse> SetEmissorToContingenciaAsync(string cnpj, bool contingenciaOn);
    }
}
