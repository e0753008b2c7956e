/*
 * Status code and reason text, cStat and xMotivo, both strings.
 */
namespace Client.Common.External.Model
{
    public class RetornoConsultaGtin
    {
        public string cStat { get; set; }

        public string xMotivo { get; set; }
    }
}
