/*
 * Builds the event distribution XML string from the shared builder context.
 */
namespace MidaZa.Domain.Interfaces.SefazXml
{
    public interface IXmlDistribuicaoEventoBuilder
    {
        string BuildXmlDistribuicaoEvento(IXmlDistribuicaoBuilderContext context);
    }
}
