using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// The issuer as the cloud side keeps it in the cache: who it is and which products it uses.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DataEmissor
    {
        public Cadastro Cadastro { get; set; }
        public GrupoEconomico GrupoEconomico { get; set; }
        public Pessoa Pessoa { get; set; }
        public List<Produto> Produtos { get; set; }
    }
}
