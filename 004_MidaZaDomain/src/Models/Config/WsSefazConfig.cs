/*
 * The five fields GenerateWsSefazKey joins into a cache key; that method also strips dots from
 * Version on this object in place.
 */
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Models.RequestPayload.Evento;

namespace MidaZa.Domain.Models.Config
{
    [ExcludeFromCodeCoverage]
    public class WsSefazConfig
    {
        public SefazEnvironment Enviroment { get; set; }
        public TipoProduto Produto { get; set; }
        public SefazAction SefazActionType { get; set; }
        public string UF { get; set; }
        public string Version { get; set; }

    }
}
