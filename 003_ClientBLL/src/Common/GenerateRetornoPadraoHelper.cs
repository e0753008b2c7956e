using Client.Common.Models;
using MidaZa.Domain.Models;

namespace Client.BLL.Common
{
    public static class GenerateRetornoPadraoHelper
    {
        public static RetornoPadrao DefaultResponse(CodigosErro codigo) => new Erros().RetornaErro(codigo);

        public static string DefineDescrStatus(CodigosErro codigo) => new Erros().RetornaDescErro(codigo);
    }
}
