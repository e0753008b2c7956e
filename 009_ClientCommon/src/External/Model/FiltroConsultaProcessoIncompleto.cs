/*
 * Date range filter whose two bounds are kept as unparsed strings.
 */
namespace Client.Common.External.Model
{
    public class FiltroConsultaProcessoIncompleto
    {
        public string DataInicial { get; set; }

        public string DataFinal { get; set; }
    }
}
