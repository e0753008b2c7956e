/*
 * Interface for the query-result layer; it declares no members to implement.
 */
namespace Client.BLL.Interfaces
{
    public interface IRetornoConsultaBll
    {
    }
}
