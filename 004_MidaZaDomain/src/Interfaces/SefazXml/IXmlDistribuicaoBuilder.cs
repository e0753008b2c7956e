/*
 * Builds the distribution XML string from the shared builder context.
 */
namespace MidaZa.Domain.Interfaces.SefazXml
{
    public interface IXmlDistribuicaoBuilder
    {
        string BuildXmlDistribuicao(IXmlDistribuicaoBuilderContext context);
    }
}
