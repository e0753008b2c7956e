namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Kind of record sent to data consolidation (DadosNota.Tipo).
    /// </summary>
    public enum TipoIntegracao : int
    {
        Notas = 2
    }
}
