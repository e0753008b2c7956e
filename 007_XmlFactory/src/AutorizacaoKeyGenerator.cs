/*
 * Builds the access key for an authorization request. GenerateKeyNF joins the issuer's state code,
 * year and month from dhEmi, CNPJ, model, series, number and emission type into one StringBuilder.
 * GenerateVerificationCode then appends an 8-digit random code and, last, the modulo-11 digit that
 * GetVerificationCode computes over everything before it. Any failure while building the key
 * surfaces as an InvalidOperationException.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System;
using System.Security.Cryptography;
using System.Text;

namespace XmlFactory
{
    public sealed class AutorizacaoKeyGenerator : IKeyGenerator<DadosNFCe>
    {
        /// <summary>
        /// The random code must go in before the check digit is computed, because the digit covers
        /// every character already in the builder.
        /// </summary>
        private void GenerateVerificationCode(StringBuilder partialKey)
        {
            var randomValue = RandomNumberGenerator.GetInt32(0, 99999999);
            // PadLeft keeps this segment at 8 digits even for small values, so 42 becomes
            // "00000042".
            partialKey.Append(randomValue.ToString().PadLeft(8, '0'));
            partialKey.Append(GetVerificationCode(partialKey.ToString()));
        }
        public string GenerateKeyNF(DadosNFCe payload, DataEmissor dataEmissor)
        {
            try
            {
                var sbKey = new StringBuilder();
                // The UF text is parsed by name into UfCode and appended as its integer value; an
                // unknown name throws and is rewrapped by the catch below.
                int IntPivot = (int)Enum.Parse(typeof(UfCode), dataEmissor.Pessoa.Endereco.UF);
                sbKey.Append(IntPivot);
                // Assumes dhEmi starts "yyyy-MM": characters 2–3 give the two-digit year and 5–6
                // give the month.
                sbKey.Append(payload.dhEmi.Substring(2, 2));
                sbKey.Append(payload.dhEmi.Substring(5, 2));

                sbKey.Append(payload.CNPJ.PadLeft(14, '0'));
                sbKey.Append(payload.IdProduto == TipoProduto.NFe.ToIntValue() ? "55" : "65");
                sbKey.Append(payload.serie.ToString().PadLeft(3, '0'));
                sbKey.Append(payload.nNF.ToString().PadLeft(9, '0'));
                sbKey.Append(payload.tpEmis);
                GenerateVerificationCode(sbKey);
                return sbKey.ToString();
            }
            catch (Exception err)
            {
                throw new InvalidOperationException("Fail to generate autorizacao key", err);
            }
        }
        public int GetVerificationCode(string partialKey)
        {
            // Holds 43 weights that are applied from the left, with character i getting
            // PesoTable[i], so the rightmost of 43 digits gets weight 2.
            int[] PesoTable = {  4,3,2,9,8,7,6,5,4,3,2,9,8,7,6,5,4,3,2,9,8,7,6,5,4,3,2,9,8,7,6,5,4,3,2,9,8,7,6,5,4,3,2 };
            var len = partialKey.Length;
            if(len > 43)
            {
                throw new InvalidOperationException("Erro na Chave");
            }

            int calcTot = 0;
            int wGrupo = 0;
            for (int i = 0; i <= (partialKey.Length - 1); i++)
            {
                // Every character must be a digit; anything else makes Convert.ToInt32 throw.
                calcTot = calcTot +
                   (Convert.ToInt32(partialKey[i].ToString()) *
                   PesoTable[wGrupo]);
                wGrupo++;
            }
            // Example: a sum of 105 gives 105 % 11 = 6 and digit 5; a remainder of 0 or 1 gives
            // digit 0 rather than 11 or 10.
            int calcMod = (calcTot % 11);
            int calcDigito = (11 - calcMod);
            if (calcMod <= 1) calcDigito = 0;
            return calcDigito;
        }
    }
}
