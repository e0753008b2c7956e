/*
 * Lookup keys for the older parameter table, identified only by a fixed title; the five factories
 * cover the bucket settings and return a new instance per call.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// A parameter of the older table, found in the cache by its title.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ParametroConfigBase
    {
        /// <summary>
        /// Get-only and set once by the constructor, so a key keeps its title for its whole life.
        /// </summary>
        public string Titulo { get; }

        public ParametroConfigBase(string titulo)
        {
            Titulo = titulo;
        }

        public static ParametroConfigBase AsBucketEnviroment() => new ParametroConfigBase("Bucket Ambiente");

        public static ParametroConfigBase AsBucketName() => new ParametroConfigBase("Bucket Nome");

        public static ParametroConfigBase AsBucketNameCancellations() => new ParametroConfigBase("Bucket Nome Cancelamentos");

        public static ParametroConfigBase AsBucketNameEvents() => new ParametroConfigBase("Bucket Nome Eventos");

        public static ParametroConfigBase AsBucketNameRejections() => new ParametroConfigBase("Bucket Nome Rejeicoes");
    }
}
