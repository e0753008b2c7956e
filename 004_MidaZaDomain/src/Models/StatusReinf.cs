namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Reinf submission states 1 to 7, including incomplete process, authorized resend and request
    /// error.
    /// </summary>
    public enum StatusReinf : int
    {
        Pendente = 1,
        Enviando = 2,
        Processado = 3,
        Erro = 4,
        ProcessoIncompleto = 5,
        ReenvioAutorizado = 6,
        ErroRequisicao = 7
    }
}
