using System.Linq;
using Client.BMD.Context;
using Client.Common.External;

namespace Client.BLL.Classes
{
    /// <summary>
    /// An NFC-e that replaces a note left in incomplete process refers to it (NFref/refNFe). The
    /// incomplete note then keeps the series and number of the note that replaced it.
    /// </summary>
    public class CancelamentoPorSubstituicao
    {
        private readonly string _xml;
        private readonly NotaProcessoIncompletoBll _processoIncompletoBll;

        public CancelamentoPorSubstituicao(string xml, ClientCoreDBContext db)
        {
            _xml = xml;
            _processoIncompletoBll = new NotaProcessoIncompletoBll(db);
        }

        public bool AtualizaNotaProcessoIncompletoComInformacoesDaSubstituicao(int idEmit)
        {
            var chaveSubstituida = UtilTransformadores.GetConteudoTag(_xml, "refNFe");
            if (chaveSubstituida.Length != 44)
            {
                return false;
            }

            var serie = int.Parse(chaveSubstituida.Substring(22, 3)).ToString();
            var numero = long.Parse(chaveSubstituida.Substring(25, 9)).ToString();

            var nota = _processoIncompletoBll.GetQuery()
                .FirstOrDefault(w => w.id_emit == idEmit && w.serie == serie && w.numeroNota == numero);
            if (nota == null)
            {
                return false;
            }

            nota.serieSubs = UtilTransformadores.GetConteudoTag(_xml, "serie");
            nota.numeroNotaSubs = UtilTransformadores.GetConteudoTag(_xml, "nNF");
            _processoIncompletoBll.AtualizarNotaProcessoIncompleto(nota);
            return true;
        }
    }
}
