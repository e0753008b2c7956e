/*
 * Contract for building a RetornoPadrao error answer from a code plus optional text.
 */
using MidaZa.Domain.Models;

namespace Client.Common.Models
{
    public interface IErros
    {
        RetornoPadrao RetornaErro(CodigosErro codigo, params string[] complemento);
    }
}
