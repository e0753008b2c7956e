/*
 * Interface named IStatusSefazBll; it declares no members to implement.
 */
namespace Client.BLL.Interfaces
{
    public interface IStatusSefazBll
    {
    }
}
