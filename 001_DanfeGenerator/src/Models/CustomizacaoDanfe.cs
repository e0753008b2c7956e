using MidaZa.Domain.Models.RequestPayload;

namespace DanfeGenerator.Models
{
    /// <summary>
    /// The issuer's DANFE personalization: Canhoto holds a <see cref="CustomizacaoCanhoto"/> value.
    /// </summary>
    public class CustomizacaoDanfe : Personalizacao
    {
    }
}
