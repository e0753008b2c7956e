/*
 * Interface named IMFe; it declares no members to implement.
 */
namespace Client.BLL.Interfaces
{
    public interface IMFe
    {
    }
}
