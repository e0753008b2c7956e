/*
 * Interface named INFCeIntegrador; it declares no members to implement.
 */
namespace Client.BLL.Interfaces
{
    public interface INFCeIntegrador
    {
    }
}
