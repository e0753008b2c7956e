namespace Client.Common.Models
{
    /// <summary>
    /// Certificate the SAT is activated with (AtivarSAT subComando).
    /// </summary>
    public enum TipoCertificado
    {
        AcSat = 1,
        IcpBrasil = 2,
        RenovacaoIcpBrasil = 3
    }
}
