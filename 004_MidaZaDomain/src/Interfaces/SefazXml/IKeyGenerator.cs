/*
 * Builds a note key from a payload and issuer data, and computes the integer verification code of
 * a partial key.
 */
using MidaZa.Domain.Interfaces.RequestPayload;
using MidaZa.Domain.Models.Config;

namespace MidaZa.Domain.Interfaces.SefazXml
{
    public interface IKeyGenerator<in TPayload> where TPayload : ICustomData
    {
        string GenerateKeyNF(TPayload payload, DataEmissor dataEmissor);
        int GetVerificationCode(string partialKey);
    }
}
