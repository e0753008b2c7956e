/*
 * Inherits all DadosNFCe behavior; both constructors forward to the base, so initialize works the
 * same.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao;

[ExcludeFromCodeCoverage]
public class DadosNFe : DadosNFCe
{
    public DadosNFe() : base(true)
    {
    }

    public DadosNFe(bool initialize) : base(initialize)
    {
    }
}
