/*
 * Four states from 0 to 3; a default value reads as Pendente.
 */
namespace Client.Common.Models
{
    public enum StatusSincronizacaoSap
    {
        Pendente = 0,
        AguardandoSincronizacao = 1,
        Enviado = 2,
        Erro = 3
    }
}
