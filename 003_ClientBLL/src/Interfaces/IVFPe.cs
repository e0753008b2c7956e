/*
 * Interface named IVFPe; it declares no members to implement.
 */
namespace Client.BLL.Interfaces
{
    public interface IVFPe
    {
    }
}
