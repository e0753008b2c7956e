namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Why contingency was started; None means normal issuing.
    /// </summary>
    public enum TipoContingencia : int
    {
        None = 0,
        Emissor = 1,
        Client = 2,
        Uf = 3,
        Denied = 4,
        DeniedTime = 5,

        /// <summary>
        /// ConsultaCadastro: no contingency applies; Manual: set for the issuer; Scan: set for
        /// the state by the circuit breaker.
        /// </summary>
        ConsultaCadastro = None,
        Manual = Emissor,
        Scan = Uf
    }
}
