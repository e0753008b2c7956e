namespace Client.Common.External.Model
{
    /// <summary>
    /// Answer of the SAT hub for a sale or a cancellation.
    /// </summary>
    public class RetornoPadraoConcentradorSat
    {
        public int codRetorno { get; set; }

        public MidaZa.Domain.Models.RetornoPadrao ret_padrao { get; set; }

        public Json oJSON { get; set; }
    }
}
