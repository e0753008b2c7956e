/*
 * Interface for the communications layer; it declares no members to implement.
 */
namespace Client.BLL.Interfaces
{
    public interface IComunicacoesBll
    {
    }
}
