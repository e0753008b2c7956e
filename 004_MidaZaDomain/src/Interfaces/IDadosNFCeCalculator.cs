using MidaZa.Domain.Models.RequestPayload.Autorizacao;

namespace MidaZa.Domain.Interfaces
{
    /// <summary>
    /// What the tax calculator reads from and writes back to a note.
    /// </summary>
    public interface IDadosNFCeCalculator
    {
        GrupoCompraGov GCompraGov { get; }

        IBSCBSTot IBSCBSTot { get; set; }

        ISTot ISTot { get; set; }
    }
}
