namespace DanfeGenerator.Models
{
    ///<summary>
    ///Via da DANFE NFCe
    ///</summary>
    public enum Via
    {
        /// <summary>
        /// Estabelecimento is 0 and so is the default copy when none is chosen.
        /// </summary>
        Estabelecimento = 0,
        Consumidor = 1,
    }
}
