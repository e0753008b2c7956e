/*
 * Builds the key for a number-range voiding request. It joins the issuer's state code, the
 * two-digit year, CNPJ, a fixed model "65", the series and the first and last numbers of the
 * range, each zero-padded to a fixed width. No check digit is added, so GetVerificationCode is not
 * supported.
 */
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;
using System;

namespace XmlFactory
{
    public class InutilizacaoKeyGenerator : IKeyGenerator<DadosInutilizacao>
    {
        public string GenerateKeyNF(DadosInutilizacao payload, DataEmissor dataEmissor)
        {
            try
            {
                string mod = "65";
                int IntPivot = (int)Enum.Parse(typeof(UfCode), dataEmissor.Pessoa.Endereco.UF);
                // Pads to four digits before taking the last two, so year 5 gives "05" and a
                // four-digit year keeps only its final two digits.
                var ano = payload.Ano.ToString().PadLeft(4, '0').Substring(2, 2);
                var cnpj = payload.Cnpj.PadLeft(14, '0');
                var serie = payload.Serie.ToString().PadLeft(3, '0');
                // Both range ends are padded to 9 digits, so 42 becomes "000000042".
                var nNfIni = payload.NNfIni.ToString().PadLeft(9, '0');
                var nNfFin = payload.NNfFin.ToString().PadLeft(9, '0');

                var key = $"{IntPivot}{ano}{cnpj}{mod}{serie}{nNfIni}{nNfFin}";
                return key;
            }
            catch (Exception err)
            {
                throw new InvalidOperationException("Unexpected failure when trying to generate inutilizacao key", err);
            }
        }

        public int GetVerificationCode(string partialKey)
        {
            throw new NotSupportedException();
        }

    }
}
