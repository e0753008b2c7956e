/*
 * Interface for the issuer layer; it declares no members to implement.
 */
namespace Client.BLL.Interfaces
{
    public interface IEmitBll
    {
    }
}
