using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Invoice record with an error code, keyed like NotaEntityBase but not derived from it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NotaFixerEntity
    {
        public string Cnpj { get; protected set; }

        public int ErrorCode { get; set; }

        public int Idproduto { get; protected set; }

        /// <summary>
        /// Does not set ErrorCode, StatusBelvitia or TimestampUtc; they keep their defaults, 0 and the
        /// minimum timestamp, until assigned.
        /// </summary>
        public NotaFixerEntity(string cnpj, long numero, string serie, int idproduto)
        {
            Cnpj = cnpj;
            Numero = numero;
            Serie = serie;
            Idproduto = idproduto;
        }

        public long Numero { get; protected set; }

        public string Serie { get; protected set; }

        public int StatusBelvitia { get; set; }

        public DateTimeOffset TimestampUtc { get; set; }
    }
}
