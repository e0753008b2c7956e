/*
 * Code and description pair, both kept as strings.
 */
namespace Client.Common.External.Model
{
    public class RetornoEfdReinf
    {
        public string codigo { get; set; }

        public string descricao { get; set; }
    }
}
