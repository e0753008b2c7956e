namespace Client.Common.Models
{
    public enum TipoProcessamento
    {
        Todos = 0,
        Autorizacao = 1,
        Cancelamento = 2,
        Inutilizacao = 3,
        Consulta = 4,
        Resultado = 5,
        /// <summary>
        /// The upper-case members alias 1 to 4; Resultado (5) has no alias.
        /// </summary>
        AUTORIZACAO = 1,
        CANCELAMENTO = 2,
        INUTILIZACAO = 3,
        CONSULTA = 4
    }
}
