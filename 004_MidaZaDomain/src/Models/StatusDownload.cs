namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Download job states from Pendente (1) to Disponibilizado (10); the four Finalizado values, 3
    /// to 6, name different finished states.
    /// </summary>
    public enum StatusDownload : int
    {
        Pendente = 1,
        Processando = 2,
        FinalizadoZerado = 3,
        FinalizadoCount = 4,
        FinalizadoSelect = 5,
        FinalizadoDownload = 6,
        Incompleto = 7,
        ErroRequisicao = 8,
        Disponibilizando = 9,
        Disponibilizado = 10
    }
}
