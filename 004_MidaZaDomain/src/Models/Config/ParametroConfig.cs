/*
 * Builds lookup keys for the current parameter table. Every factory goes through ByUF, so each key
 * it returns carries one fixed parameter code plus a state and leaves issuer, product, economic
 * group and solution null. Each of the twelve codes has exactly one factory, and no factory uses a
 * number outside them.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// A parameter of the current table, found in the cache by its code and the scope it applies
    /// to (issuer, state, product, economic group, solution); an unset scope is left null.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ParametroConfig
    {
        /// <summary>
        /// The numbers, not the constant names, identify a parameter, so renaming a constant is
        /// harmless but changing a value points every lookup built from it at a different
        /// parameter.
        /// </summary>
        public const int CodigoVersaoSchema = 1;
        public const int CodigoMinimaVersaoSchema = 2;
        public const int CodigoAllowContingenciaUF = 3;
        public const int CodigoBlockContingenciaPosInutilizacao = 4;
        public const int CodigoUtilizaNT2019_001 = 5;
        public const int CodigoUtilizaNT2021_004 = 6;
        public const int CodigoUtilizaNT2023_004 = 7;
        public const int CodigoUtilizaNT2024_003 = 8;
        public const int CodigoUtilizaNT2025_001 = 9;
        public const int CodigoUtilizaNT2025_002 = 10;
        public const int CodigoUtilizaNT2025_002_v1_20 = 11;
        public const int CodigoUtilizaNT2025_002_v1_30 = 12;

        /// <summary>
        /// The factories here set only CodigoParametro and UF; the nullable scopes let "unset"
        /// differ from 0.
        /// </summary>
        public string CNPJ { get; set; }
        public int CodigoParametro { get; set; }
        public int? GrupoEconomico { get; set; }
        public int? IdProduto { get; set; }
        public int? IdSolucao { get; set; }
        public string UF { get; set; }

        /// <summary>
        /// Shared by all twelve factories: UtilizaNT2024_003("SP") gives CodigoParametro 8, UF
        /// "SP", every other field null.
        /// </summary>
        private static ParametroConfig ByUF(int codigoParametro, string uf) =>
            new ParametroConfig { CodigoParametro = codigoParametro, UF = uf };

        public static ParametroConfig AsAllowContingenciaUFParameter(string uf) => ByUF(CodigoAllowContingenciaUF, uf);

        public static ParametroConfig AsBlockContingenciaPosInutilizacao(string uf) => ByUF(CodigoBlockContingenciaPosInutilizacao, uf);

        public static ParametroConfig AsMinimaVersaoSchema(string uf) => ByUF(CodigoMinimaVersaoSchema, uf);

        public static ParametroConfig AsVersaoSchema(string uf) => ByUF(CodigoVersaoSchema, uf);

        public static ParametroConfig UtilizaNT2019_001(string uf) => ByUF(CodigoUtilizaNT2019_001, uf);

        public static ParametroConfig UtilizaNT2021_004(string uf) => ByUF(CodigoUtilizaNT2021_004, uf);

        public static ParametroConfig UtilizaNT2023_004(string uf) => ByUF(CodigoUtilizaNT2023_004, uf);

        public static ParametroConfig UtilizaNT2024_003(string uf) => ByUF(CodigoUtilizaNT2024_003, uf);

        public static ParametroConfig UtilizaNT2025_001(string uf) => ByUF(CodigoUtilizaNT2025_001, uf);

        public static ParametroConfig UtilizaNT2025_002(string uf) => ByUF(CodigoUtilizaNT2025_002, uf);

        public static ParametroConfig UtilizaNT2025_002_v1_20(string uf) => ByUF(CodigoUtilizaNT2025_002_v1_20, uf);

        public static ParametroConfig UtilizaNT2025_002_v1_30(string uf) => ByUF(CodigoUtilizaNT2025_002_v1_30, uf);
    }
}
