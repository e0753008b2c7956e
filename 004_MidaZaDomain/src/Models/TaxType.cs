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
        IS,

        /// <summary>
        /// Other spellings of the members above; ISTot and IBSCBSTot name the totals groups.
        /// </summary>
        CRED_SN = CREDSN,
        ICMSSTFCP = ICMSFCPST,
        ICMSUFDEST = ICMSUFDest,
        ICMSFCPUFDEST = ICMSFCPUFDest,
        PIS_ST = PISST,
        COFINS_ST = COFINSST,
        IBS_CBS_IBS = IBS,
        IBS_CBS_CBS = CBS,
        ISTot = 17,
        IBSCBSTot = 18
    }
}
