using Client.Common.Models;
using MidaZa.Domain.Models;

namespace Client.BLL.Common
{
    public static class GenerateRetornoPadraoHelper
    {
        /// <summary>
        /// The answer the client simulates when the cloud cannot answer: M0020, marked "Simula"
        /// (which its callers strip), with the message of the code given.
        /// </summary>
        public static RetornoPadrao DefaultResponse(CodigosErro codigo)
        {
            var retorno = new Erros().RetornaErro(codigo);
            retorno.cStat = "SimulaM0020";
            return retorno;
        }

        public static string DefineDescrStatus(CodigosErro codigo) => new Erros().RetornaDescErro(codigo);
    }
}
