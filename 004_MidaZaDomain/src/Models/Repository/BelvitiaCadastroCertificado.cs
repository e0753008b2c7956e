/*
 * Plain data record that links an integer registration id to a certificate Guid, with its own Guid
 * key and an inactive flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Repository
{
    [ExcludeFromCodeCoverage]
    public class BelvitiaCadastroCertificado
    {
        public int IdCadastro { get; set; }
        public Guid IdCadastroCertificado { get; set; }
        public Guid IdCertificado { get; set; }
        public bool Inativo { get; set; }
    }
}
