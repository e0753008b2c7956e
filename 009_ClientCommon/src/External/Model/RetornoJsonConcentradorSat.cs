/*
 * Integer return code with the Json payload of the reply.
 */
namespace Client.Common.External.Model
{
    public class RetornoJsonConcentradorSat
    {
        public int codRetorno { get; set; }

        public Json retJSON { get; set; }
    }
}
