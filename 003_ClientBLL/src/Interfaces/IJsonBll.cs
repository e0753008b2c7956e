/*
 * Fetches a JsonTable either by its id or by access key.
 */
using Client.BMD;

namespace Client.BLL.Interfaces
{
    public interface IJsonBll
    {
        JsonTable Get(long id);

        JsonTable GetByChaveAcesso(string chaveAcesso);
    }
}
