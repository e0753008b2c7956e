/*
 * Follows the Try pattern: the returned flag reports success and the out string holds the
 * distribution XML.
 */
namespace MidaZa.Domain.Interfaces.SefazXml
{
    public interface IXmlDistribuicaoHandler
    {
        bool TryBuildXmlDistribuicao(IXmlDistribuicaoBuilderContext context, out string xmlDistribuicao);
    }
}
