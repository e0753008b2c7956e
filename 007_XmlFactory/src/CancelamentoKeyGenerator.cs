/*
 * Builds the key for a cancellation event by joining the event type, the access key from the
 * payload's GetChave and a fixed "01" suffix. No check digit is involved, so GetVerificationCode
 * is not supported, and any failure from the payload surfaces as an InvalidOperationException.
 */
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using System;

namespace XmlFactory
{
    public class CancelamentoKeyGenerator : IKeyGenerator<DadosCancelamento>
    {
        public string GenerateKeyNF(DadosCancelamento payload, DataEmissor dataEmissor)
        {
            try
            {
                var key = $"{payload.TpEvento}{payload.GetChave()}01";
                return key;
            }
            catch (Exception err)
            {
                throw new InvalidOperationException("Fail to generate cancelamento key", err);
            }
        }

        public int GetVerificationCode(string partialKey)
        {
            throw new NotSupportedException();
        }

    }
}
