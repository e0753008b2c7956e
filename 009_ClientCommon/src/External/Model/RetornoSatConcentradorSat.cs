/*
 * Integer return code with the parsed RetornoSat of the reply.
 */
namespace Client.Common.External.Model
{
    public class RetornoSatConcentradorSat
    {
        public int CodRetorno { get; set; }

        public RetornoSat Ret_Sat { get; set; }
    }
}
