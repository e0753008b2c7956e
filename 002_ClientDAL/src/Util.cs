/*
 * Static helpers for the client layer: encrypting and decrypting strings through RijndaelSimple
 * with one fixed parameter set, mapping version strings to VersaoClient values, looking up host
 * identity (machine name, first IPv4 address, a MAC address), making a six-digit session number
 * and deriving an eight-character code from hardware identifiers. No mutable state is shared; the
 * only shared data are the read-only fields that both crypto methods pass along. Criptografa and
 * Descriptografa turn every failure into CriptografiaException, while Valor swallows failures and
 * returns null. Valor relies on Empacota, whose position-weighted sum makes the code depend on
 * both the identifiers and their order.
 */
using Client.BMD;
using Client.DAL.Exceptions;
using Client.Tools.Management;
using System;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace Client.DAL
{
    public static class Util
    {
        /// <summary>
        /// These six fields form one parameter set, passed in the same order to
        /// RijndaelSimple.Encrypt and Decrypt. Editing any of them changes both directions at once,
        /// and values stored earlier are then decrypted with the new settings.
        /// </summary>
        private static readonly string hashAlgorithm = "SHA1";
        private static readonly string initVector = "@1B2c3D4e5F6g7H8";
        private static readonly int keySize = 256;
        private static readonly string passPhrase = "PASSPHRASE_PLACEHOLDER";
        private static readonly int passwordIterations = 2;
        private static readonly string saltValue = "SALT_PLACEHOLDER";

        /// <summary>
        /// Public one-letter codes; callers compare or store these exact strings, so changing a
        /// letter changes the values other code sees.
        /// </summary>
        public const string SatCorreto = "C";
        public const string SatErro = "E";
        public const string SatProcessando = "P";

        /// <summary>
        /// Builds an eight-character digit string from a weighted sum of character codes, where
        /// each character is multiplied by its 1-based position. For "AB": 65×1 + 66×2 = 197, which
        /// becomes "19700000". Swapping characters changes the result ("BA" gives 66 + 130 = 196,
        /// which becomes "19600000").
        /// </summary>
        private static string Empacota(string text)
        {
            int x = 0, y = 0;
            foreach (char c in text)
            {
                y++;
                // The sum is a plain int in the default unchecked context, so very long input
                // wraps around and can turn negative, putting a leading "-" in the string.
                x = x + ((int)c * y);
            }
            // Padding with eight zeros and taking the first eight characters gives a fixed length:
            // short sums get trailing zeros, and sums with more than eight digits keep only their
            // leading eight. Empty text gives 0, so the result is "00000000".
            return (x.ToString() + "00000000")[..8];
        }

        /// <summary>
        /// Criptografa o valor informado.
        /// </summary>
        /// <param name="valor">O valor que será criptografado.</param>
        /// <returns>Retorna o valor criptografado.</returns>
        /// <exception cref="Exceptions.CriptografiaException" />
        public static string Criptografa(string valor)
        {
            // Null and empty input are rejected before any crypto call, with Source set on the
            // exception to say where it came from.
            if (string.IsNullOrEmpty(valor))
                throw new CriptografiaException("O valor a ser criptografado está nulo ou em branco.")
                {
                    Source = "Criptografia.Criptografa(string valor)"
                };

            try
            {
                // The argument order here must match the Decrypt call below, since both read the
                // same fields.
                return RijndaelSimple.Encrypt(valor, passPhrase, saltValue,
                                              hashAlgorithm, passwordIterations,
                                              initVector, keySize);
            }
            catch (Exception erro)
            {
                // Any exception from Encrypt is wrapped, with the original kept as the inner
                // exception, so callers need to catch only CriptografiaException.
                throw new CriptografiaException("Falha na hora de criptografar o valor informado.", erro);
            }
        }

        /// <summary>
        /// Descriptografa o valor informado.
        /// </summary>
        /// <param name="valor">O valor que será descriptografado.</param>
        /// <returns>Retorna o valor descriptografado.</returns>
        /// <exception cref="Exceptions.CriptografiaException" />
        public static string Descriptografa(string valor)
        {
            // Same guard as in Criptografa: null or empty text never reaches RijndaelSimple.
            if (string.IsNullOrEmpty(valor))
                throw new CriptografiaException("O valor a ser descriptografado está nulo ou em branco.")
                {
                    Source = "Criptografia.Criptografa(string valor)"
                };

            try
            {
                // Uses the same fields in the same order as the Encrypt call, so it works on text
                // produced by Criptografa with the current settings.
                return RijndaelSimple.Decrypt(valor, passPhrase, saltValue,
                                              hashAlgorithm, passwordIterations,
                                              initVector, keySize);
            }
            catch (Exception erro)
            {
                // Failures such as malformed input are reported as CriptografiaException, with the
                // cause kept as the inner exception.
                throw new CriptografiaException("Falha na hora de descriptografar o valor informado.", erro);
            }
        }

        /// <summary>
        /// Maps a version string to its enum member by exact, case-sensitive match. Any text
        /// without a case, including null, returns _1_0_1, which looks the same as a real "1.0.1".
        /// A new VersaoClient member needs its own case here, or its string also falls through to
        /// _1_0_1.
        /// </summary>
        public static VersaoClient GetEnumVersao(string versao)
        {
            switch (versao)
            {
                // Up to 1.0.20 the strings have three parts; from 1.0.21 they have four, with a
                // two-digit last part, so "1.0.21" alone matches nothing and maps to _1_0_1.
                case "1.0.1":
                    return VersaoClient._1_0_1;
                case "1.0.2":
                    return VersaoClient._1_0_2;
                case "1.0.3":
                    return VersaoClient._1_0_3;
                case "1.0.4":
                    return VersaoClient._1_0_4;
                case "1.0.5":
                    return VersaoClient._1_0_5;
                case "1.0.6":
                    return VersaoClient._1_0_6;
                case "1.0.7":
                    return VersaoClient._1_0_7;
                case "1.0.8":
                    return VersaoClient._1_0_8;
                case "1.0.9":
                    return VersaoClient._1_0_9;
                case "1.0.10":
                    return VersaoClient._1_0_10;
                case "1.0.11":
                    return VersaoClient._1_0_11;
                case "1.0.12":
                    return VersaoClient._1_0_12;
                case "1.0.13":
                    return VersaoClient._1_0_13;
                case "1.0.14":
                    return VersaoClient._1_0_14;
                case "1.0.15":
                    return VersaoClient._1_0_15;
                case "1.0.16":
                    return VersaoClient._1_0_16;
                case "1.0.17":
                    return VersaoClient._1_0_17;
                case "1.0.18":
                    return VersaoClient._1_0_18;
                case "1.0.19":
                    return VersaoClient._1_0_19;
                case "1.0.20":
                    return VersaoClient._1_0_20;
                case "1.0.21.00":
                    return VersaoClient._1_0_21_00;
                case "1.0.21.01":
                    return VersaoClient._1_0_21_01;
                case "1.0.21.02":
                    return VersaoClient._1_0_21_02;
                case "1.0.21.03":
                    return VersaoClient._1_0_21_03;
                case "1.0.21.04":
                    return VersaoClient._1_0_21_04;
                case "1.0.21.05":
                    return VersaoClient._1_0_21_05;
                case "1.0.21.06":
                    return VersaoClient._1_0_21_06;
                case "1.0.21.07":
                    return VersaoClient._1_0_21_07;
                case "1.0.21.08":
                    return VersaoClient._1_0_21_08;
                case "1.0.21.09":
                    return VersaoClient._1_0_21_09;
                case "1.0.21.10":
                    return VersaoClient._1_0_21_10;
                case "1.0.21.11":
                    return VersaoClient._1_0_21_11;
                case "1.0.21.12":
                    return VersaoClient._1_0_21_12;
                case "1.0.21.13":
                    return VersaoClient._1_0_21_13;
                case "1.0.21.14":
                    return VersaoClient._1_0_21_14;
                case "1.0.21.15":
                    return VersaoClient._1_0_21_15;
                case "1.0.21.16":
                    return VersaoClient._1_0_21_16;
                case "1.0.21.17":
                    return VersaoClient._1_0_21_17;
                case "1.0.21.18":
                    return VersaoClient._1_0_21_18;
                case "1.0.21.19":
                    return VersaoClient._1_0_21_19;
                case "1.0.21.20":
                    return VersaoClient._1_0_21_20;
                case "1.0.22.00":
                    return VersaoClient._1_0_22_00;
                case "1.0.22.01":
                    return VersaoClient._1_0_22_01;
                case "1.0.22.02":
                    return VersaoClient._1_0_22_02;
                case "1.0.22.03":
                    return VersaoClient._1_0_22_03;
                case "1.0.22.04":
                    return VersaoClient._1_0_22_04;
                case "1.0.22.05":
                    return VersaoClient._1_0_22_05;
                case "1.0.22.06":
                    return VersaoClient._1_0_22_06;
                case "1.0.22.07":
                    return VersaoClient._1_0_22_07;
                case "1.0.22.08":
                    return VersaoClient._1_0_22_08;
                case "1.0.22.09":
                    return VersaoClient._1_0_22_09;
                case "1.0.22.10":
                    return VersaoClient._1_0_22_10;
                case "1.0.22.11":
                    return VersaoClient._1_0_22_11;
                case "1.0.22.12":
                    return VersaoClient._1_0_22_12;
                case "1.0.22.13":
                    return VersaoClient._1_0_22_13;
                case "1.0.22.14":
                    return VersaoClient._1_0_22_14;
                case "1.0.22.15":
                    return VersaoClient._1_0_22_15;
                case "1.0.22.16":
                    return VersaoClient._1_0_22_16;
                case "1.0.23.00":
                    return VersaoClient._1_0_23_00;
                case "1.0.23.01":
                    return VersaoClient._1_0_23_01;
                case "1.0.23.02":
                    return VersaoClient._1_0_23_02;
                case "1.0.23.03":
                    return VersaoClient._1_0_23_03;
                case "1.0.23.04":
                    return VersaoClient._1_0_23_04;
                case "1.0.23.05":
                    return VersaoClient._1_0_23_05;
                case "1.0.23.06":
                    return VersaoClient._1_0_23_06;
                case "1.0.23.07":
                    return VersaoClient._1_0_23_07;
                case "1.0.23.08":
                    return VersaoClient._1_0_23_08;
                case "1.0.23.09":
                    return VersaoClient._1_0_23_09;
                case "1.0.23.10":
                    return VersaoClient._1_0_23_10;
                case "1.0.23.11":
                    return VersaoClient._1_0_23_11;
                case "1.0.24.00":
                    return VersaoClient._1_0_24_00;
                case "1.0.24.01":
                    return VersaoClient._1_0_24_01;
                case "1.0.24.02":
                    return VersaoClient._1_0_24_02;
                case "1.0.24.03":
                    return VersaoClient._1_0_24_03;
                case "1.0.24.04":
                    return VersaoClient._1_0_24_04;
                case "1.0.25.00":
                    return VersaoClient._1_0_25_00;
                case "1.0.25.01":
                    return VersaoClient._1_0_25_01;
                case "1.0.25.02":
                    return VersaoClient._1_0_25_02;
                case "1.0.25.03":
                    return VersaoClient._1_0_25_03;
                case "1.0.26.00":
                    return VersaoClient._1_0_26_00;
                case "1.0.26.01":
                    return VersaoClient._1_0_26_01;
                case "1.0.26.02":
                    return VersaoClient._1_0_26_02;
                case "1.0.26.03":
                    return VersaoClient._1_0_26_03;
                case "1.0.26.04":
                    return VersaoClient._1_0_26_04;
                case "1.0.26.05":
                    return VersaoClient._1_0_26_05;
                case "1.0.26.06":
                    return VersaoClient._1_0_26_06;
                case "1.0.26.07":
                    return VersaoClient._1_0_26_07;
                case "1.0.27.00":
                    return VersaoClient._1_0_27_00;
                case "1.0.27.01":
                    return VersaoClient._1_0_27_01;
                case "1.0.27.02":
                    return VersaoClient._1_0_27_02;
                case "1.0.27.03":
                    return VersaoClient._1_0_27_03;
                case "1.0.28.00":
                    return VersaoClient._1_0_28_00;
                case "1.0.28.01":
                    return VersaoClient._1_0_28_01;
                case "1.0.28.02":
                    return VersaoClient._1_0_28_02;
                case "1.0.28.03":
                    return VersaoClient._1_0_28_03;
                case "1.0.28.04":
                    return VersaoClient._1_0_28_04;
                case "1.0.29.00":
                    return VersaoClient._1_0_29_00;
                case "1.0.29.01":
                    return VersaoClient._1_0_29_01;
                case "1.0.29.02":
                    return VersaoClient._1_0_29_02;
                case "1.0.29.03":
                    return VersaoClient._1_0_29_03;
                case "1.0.29.04":
                    return VersaoClient._1_0_29_04;
                case "1.0.29.05":
                    return VersaoClient._1_0_29_05;
                case "1.0.29.06":
                    return VersaoClient._1_0_29_06;
                case "1.0.29.07":
                    return VersaoClient._1_0_29_07;
                case "1.0.29.08":
                    return VersaoClient._1_0_29_08;
                case "1.0.29.09":
                    return VersaoClient._1_0_29_09;
                case "1.0.29.10":
                    return VersaoClient._1_0_29_10;
                case "1.0.29.11":
                    return VersaoClient._1_0_29_11;
                case "1.0.30.00":
                    return VersaoClient._1_0_30_00;
                case "1.0.30.01":
                    return VersaoClient._1_0_30_01;
                case "1.0.30.02":
                    return VersaoClient._1_0_30_02;
                case "1.0.30.03":
                    return VersaoClient._1_0_30_03;
                case "1.0.30.04":
                    return VersaoClient._1_0_30_04;
                case "1.0.30.05":
                    return VersaoClient._1_0_30_05;
                case "1.0.30.06":
                    return VersaoClient._1_0_30_06;
                case "1.0.30.07":
                    return VersaoClient._1_0_30_07;
                case "1.0.30.08":
                    return VersaoClient._1_0_30_08;
                case "1.0.30.09":
                    return VersaoClient._1_0_30_09;
                case "1.0.31.00":
                    return VersaoClient._1_0_31_00;
                case "1.0.31.01":
                    return VersaoClient._1_0_31_01;
                case "1.0.31.02":
                    return VersaoClient._1_0_31_02;
                case "1.0.31.03":
                    return VersaoClient._1_0_31_03;
                case "1.0.31.04":
                    return VersaoClient._1_0_31_04;
                case "1.0.31.05":
                    return VersaoClient._1_0_31_05;
                case "1.0.31.06":
                    return VersaoClient._1_0_31_06;
                case "1.0.31.07":
                    return VersaoClient._1_0_31_07;
                case "1.0.31.08":
                    return VersaoClient._1_0_31_08;
                case "1.0.32.00":
                    return VersaoClient._1_0_32_00;
                case "1.0.32.01":
                    return VersaoClient._1_0_32_01;
                case "1.0.32.02":
                    return VersaoClient._1_0_32_02;
                case "1.0.32.03":
                    return VersaoClient._1_0_32_03;
                case "1.0.32.04":
                    return VersaoClient._1_0_32_04;
                case "1.0.32.05":
                    return VersaoClient._1_0_32_05;
                case "1.0.32.06":
                    return VersaoClient._1_0_32_06;
                case "1.0.32.07":
                    return VersaoClient._1_0_32_07;
                case "1.0.32.08":
                    return VersaoClient._1_0_32_08;
                case "1.0.32.09":
                    return VersaoClient._1_0_32_09;
                case "1.0.32.10":
                    return VersaoClient._1_0_32_10;
                case "1.0.32.11":
                    return VersaoClient._1_0_32_11;
                case "1.0.32.12":
                    return VersaoClient._1_0_32_12;
                case "1.0.32.13":
                    return VersaoClient._1_0_32_13;
                case "1.0.32.14":
                    return VersaoClient._1_0_32_14;
                case "1.0.32.15":
                    return VersaoClient._1_0_32_15;
                case "1.0.32.16":
                    return VersaoClient._1_0_32_16;
                case "1.0.33.00":
                    return VersaoClient._1_0_33_00;
                case "1.0.33.01":
                    return VersaoClient._1_0_33_01;
                case "1.0.33.02":
                    return VersaoClient._1_0_33_02;
                case "1.0.33.03":
                    return VersaoClient._1_0_33_03;
                case "1.0.33.04":
                    return VersaoClient._1_0_33_04;
                case "1.0.34.00":
                    return VersaoClient._1_0_34_00;
                case "1.0.34.01":
                    return VersaoClient._1_0_34_01;
                case "1.0.34.02":
                    return VersaoClient._1_0_34_02;
                case "1.0.34.03":
                    return VersaoClient._1_0_34_03;
                case "1.0.34.04":
                    return VersaoClient._1_0_34_04;
                case "1.0.34.05":
                    return VersaoClient._1_0_34_05;
                case "1.0.34.06":
                    return VersaoClient._1_0_34_06;
                case "1.0.34.07":
                    return VersaoClient._1_0_34_07;
                case "1.0.35.00":
                    return VersaoClient._1_0_35_00;
                case "1.0.36.00":
                    return VersaoClient._1_0_36_00;
                case "1.0.36.01":
                    return VersaoClient._1_0_36_01;
                case "1.0.36.02":
                    return VersaoClient._1_0_36_02;
                case "1.0.36.03":
                    return VersaoClient._1_0_36_03;
                case "1.0.36.04":
                    return VersaoClient._1_0_36_04;
                case "1.0.36.05":
                    return VersaoClient._1_0_36_05;
                case "1.0.37.00":
                    return VersaoClient._1_0_37_00;
                case "1.0.37.01":
                    return VersaoClient._1_0_37_01;
                case "1.0.37.02":
                    return VersaoClient._1_0_37_02;
                case "1.0.37.03":
                    return VersaoClient._1_0_37_03;
                case "1.0.37.04":
                    return VersaoClient._1_0_37_04;
                case "1.0.38.00":
                    return VersaoClient._1_0_38_00;
                case "1.0.38.01":
                    return VersaoClient._1_0_38_01;
                case "1.0.38.02":
                    return VersaoClient._1_0_38_02;
                case "1.0.38.03":
                    return VersaoClient._1_0_38_03;
                case "1.0.38.04":
                    return VersaoClient._1_0_38_04;
                case "1.0.38.05":
                    return VersaoClient._1_0_38_05;
                case "1.0.38.06":
                    return VersaoClient._1_0_38_06;
                case "1.0.38.07":
                    return VersaoClient._1_0_38_07;
                case "1.0.39.00":
                    return VersaoClient._1_0_39_00;
                case "1.0.39.01":
                    return VersaoClient._1_0_39_01;
                case "1.0.39.02":
                    return VersaoClient._1_0_39_02;
                case "1.0.39.03":
                    return VersaoClient._1_0_39_03;
                case "1.0.39.04":
                    return VersaoClient._1_0_39_04;
                case "1.0.39.05":
                    return VersaoClient._1_0_39_05;
                case "1.0.39.06":
                    return VersaoClient._1_0_39_06;
                case "1.0.40.00":
                    return VersaoClient._1_0_40_00;
                case "1.0.40.01":
                    return VersaoClient._1_0_40_01;
                case "1.0.40.02":
                    return VersaoClient._1_0_40_02;
                case "1.0.40.03":
                    return VersaoClient._1_0_40_03;
                case "1.0.40.04":
                    return VersaoClient._1_0_40_04;
                case "1.0.41.00":
                    return VersaoClient._1_0_41_00;
                case "1.0.41.01":
                    return VersaoClient._1_0_41_01;
                case "1.0.41.02":
                    return VersaoClient._1_0_41_02;
                case "1.0.41.03":
                    return VersaoClient._1_0_41_03;
                case "1.0.41.04":
                    return VersaoClient._1_0_41_04;
                case "1.0.41.05":
                    return VersaoClient._1_0_41_05;
                case "1.0.41.06":
                    return VersaoClient._1_0_41_06;
                case "1.0.41.07":
                    return VersaoClient._1_0_41_07;
                case "1.0.41.08":
                    return VersaoClient._1_0_41_08;
                case "1.0.41.09":
                    return VersaoClient._1_0_41_09;
                case "1.0.41.10":
                    return VersaoClient._1_0_41_10;
                case "1.0.42.00":
                    return VersaoClient._1_0_42_00;
                case "1.0.43.00":
                    return VersaoClient._1_0_43_00;
                case "1.0.43.01":
                    return VersaoClient._1_0_43_01;
                case "1.0.43.02":
                    return VersaoClient._1_0_43_02;
                case "1.0.43.03":
                    return VersaoClient._1_0_43_03;
                case "1.0.43.04":
                    return VersaoClient._1_0_43_04;
                case "1.0.43.05":
                    return VersaoClient._1_0_43_05;
                case "1.0.43.06":
                    return VersaoClient._1_0_43_06;
                case "1.0.43.07":
                    return VersaoClient._1_0_43_07;
                case "1.0.43.08":
                    return VersaoClient._1_0_43_08;
                case "1.0.43.09":
                    return VersaoClient._1_0_43_09;
                case "1.0.43.10":
                    return VersaoClient._1_0_43_10;
                case "1.0.44.00":
                    return VersaoClient._1_0_44_00;
                case "1.0.44.01":
                    return VersaoClient._1_0_44_01;
                case "1.0.44.02":
                    return VersaoClient._1_0_44_02;
                case "1.0.44.03":
                    return VersaoClient._1_0_44_03;
                case "1.0.44.04":
                    return VersaoClient._1_0_44_04;
                case "1.0.44.05":
                    return VersaoClient._1_0_44_05;
                case "1.0.44.06":
                    return VersaoClient._1_0_44_06;
                case "1.0.45.00":
                    return VersaoClient._1_0_45_00;
                case "1.0.45.01":
                    return VersaoClient._1_0_45_01;
                case "1.0.45.02":
                    return VersaoClient._1_0_45_02;
                case "1.0.45.03":
                    return VersaoClient._1_0_45_03;
                case "1.0.45.04":
                    return VersaoClient._1_0_45_04;
                case "1.0.45.05":
                    return VersaoClient._1_0_45_05;
                case "1.0.45.06":
                    return VersaoClient._1_0_45_06;
                case "1.0.45.07":
                    return VersaoClient._1_0_45_07;
                case "1.0.45.08":
                    return VersaoClient._1_0_45_08;
                case "1.0.45.09":
                    return VersaoClient._1_0_45_09;
                case "1.0.46.00":
                    return VersaoClient._1_0_46_00;
                case "1.0.46.01":
                    return VersaoClient._1_0_46_01;
                case "1.0.46.02":
                    return VersaoClient._1_0_46_02;
                case "1.0.46.03":
                    return VersaoClient._1_0_46_03;
                case "1.0.46.04":
                    return VersaoClient._1_0_46_04;
                case "1.0.46.05":
                    return VersaoClient._1_0_46_05;
                case "1.0.47.00":
                    return VersaoClient._1_0_47_00;
                case "1.0.47.01":
                    return VersaoClient._1_0_47_01;
                case "1.0.47.02":
                    return VersaoClient._1_0_47_02;
                case "1.0.47.03":
                    return VersaoClient._1_0_47_03;
                case "1.0.47.04":
                    return VersaoClient._1_0_47_04;
                case "1.0.47.05":
                    return VersaoClient._1_0_47_05;
                case "1.0.48.00":
                    return VersaoClient._1_0_48_00;
                case "1.0.48.01":
                    return VersaoClient._1_0_48_01;
                case "1.0.48.02":
                    return VersaoClient._1_0_48_02;
                case "1.0.48.06":
                    return VersaoClient._1_0_48_06;
                case "1.0.49.02":
                    return VersaoClient._1_0_49_02;
                case "1.0.49.03":
                    return VersaoClient._1_0_49_03;
                case "1.0.49.04":
                    return VersaoClient._1_0_49_04;
                case "1.0.49.05":
                    return VersaoClient._1_0_49_05;
                case "1.0.49.06":
                    return VersaoClient._1_0_49_06;
                case "1.0.50.00":
                    return VersaoClient._1_0_50_00;
                case "1.0.50.01":
                    return VersaoClient._1_0_50_01;
                case "1.0.51.00":
                    return VersaoClient._1_0_51_00;
                case "1.0.51.01":
                    return VersaoClient._1_0_51_01;
                case "1.0.51.02":
                    return VersaoClient._1_0_51_02;
                case "1.0.51.03":
                    return VersaoClient._1_0_51_03;
                case "1.0.51.04":
                    return VersaoClient._1_0_51_04;
                case "1.0.51.05":
                    return VersaoClient._1_0_51_05;
                case "1.0.52.00":
                    return VersaoClient._1_0_52_00;
                case "1.0.52.01":
                    return VersaoClient._1_0_52_01;
                case "1.0.53.00":
                    return VersaoClient._1_0_53_00;
                case "1.0.54.00":
                    return VersaoClient._1_0_54_00;
                case "1.0.54.01":
                    return VersaoClient._1_0_54_01;
                case "2.0.0.0":
                    return VersaoClient._2_0_00_00;
                // Reached for null too, since a null switch value matches no string case label.
                default:
                    return VersaoClient._1_0_1;
            }
        }

        /// <summary>
        /// Returns the machine name from the runtime, with no DNS lookup, unlike GetLocalIPAddress.
        /// </summary>
        public static string GetHostName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// Resolves this machine's own name through DNS and returns the first IPv4 address in the
        /// order DNS gives; IPv6 entries are skipped. It returns an empty string when no IPv4
        /// address exists, and errors from Dns.GetHostEntry reach the caller.
        /// </summary>
        public static string GetLocalIPAddress()
        {
            string ret = "";
            var host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    ret = ip.ToString();
                    // Stops at the first match, so a machine with several IPv4 addresses always
                    // reports the one listed first.
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Picks one physical address in two passes: first any interface that is up, then, only if
        /// none is up, the first interface with a non-blank address.
        /// </summary>
        public static string GetMacAddress()
        {
            string macAddresses = string.Empty;

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                // The first up interface wins even if its physical address is empty, so the result
                // can be an empty string while other interfaces have addresses.
                if (nic.OperationalStatus == OperationalStatus.Up)
                {
                    // PhysicalAddress.ToString returns hex digits with no separators, for example
                    // "001122AABBCC".
                    return nic.GetPhysicalAddress().ToString();
                }
            }

            // Reached only when no interface is up. The loop keeps going, but the guard stops
            // assignment once a non-blank address is found, so the first one stays.
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (String.IsNullOrWhiteSpace(macAddresses))
                    macAddresses = nic.GetPhysicalAddress().ToString();
            }

            // Empty when there are no interfaces or every address is blank.
            return macAddresses.ToString();
        }

        /// <summary>
        /// Builds a six-digit number: a random leading digit from 1 to 9 followed by the last five
        /// digits of the current Unix time in milliseconds.
        /// </summary>
        public static int GetSession()
        {
            string session;
            int qtDigits = 0;

            // Milliseconds since the Unix epoch, as a decimal string; it always has well over five
            // digits, so the substring below is in range.
            string timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
            int qtAux = timestamp.Length;
            // Start qtAux − 5 with length qtAux − (qtAux − 5) = 5 takes the last five digits,
            // keeping leading zeros, for example "04217".
            session = timestamp.Substring(qtAux - 5, qtAux - (qtAux - 5));

            // GetInt32 excludes its upper bound, so the digit is 1 to 9; a non-zero first digit
            // keeps the result at exactly six digits.
            qtDigits = RandomNumberGenerator.GetInt32(1, 10);
            // With digit 3 and "04217" this parses "304217" to 304217; results always lie between
            // 100000 and 999999, well within int. Two calls in the same millisecond can repeat a
            // value when they draw the same digit.
            return int.Parse($"{qtDigits}{session}");
        }

        /// <summary>
        /// Derives an eight-character code from six hardware identifiers read from
        /// OSManagement.Instance, or returns null if reading any of them throws.
        /// </summary>
        public static string Valor()
        {
            try
            {
                // Concatenation order matters: Empacota weights each character by its position, so
                // reordering these calls changes the code even for the same hardware. A null
                // identifier adds nothing to the text rather than throwing.
                return Empacota($"{OSManagement.Instance.GetCPUIdentifier()}" +
                                $"{OSManagement.Instance.GetBIOSId()}" +
                                $"{OSManagement.Instance.GetDiskIdentifier()}" +
                                $"{OSManagement.Instance.GetBoardId()}" +
                                $"{OSManagement.Instance.GetVideoAdapterId()}" +
                                $"{OSManagement.Instance.GetMacAddress()}");
            }
            catch
            {
                // Every exception becomes null here, so callers must expect null, which Empacota
                // itself never returns.
                return null;
            }
        }
    }
}
