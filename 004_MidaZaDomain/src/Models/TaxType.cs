namespace MidaZa.Domain.Models
{

    /// <summary>
    /// Tax groups on an item; the order sets the implicit numbers, so add new ones only at the end.
    /// </summary>
    public enum TaxType
    {
        CREDSN,
        ICMS,
        ICMSFCP,
        ICMSST,
        ICMSFCPST,
        ICMSEFET,
        ICMSUFDest,
        ICMSFCPUFDest,
        IPI,
        PIS,
        PISST,
        COFINS,
        COFINSST,
        ICMSDESON,
        /// <summary>
        /// IBS, CBS and IS belong to the new consumption taxes.
        /// </summary>
        IBS,
        CBS,
        IS
    }
}
