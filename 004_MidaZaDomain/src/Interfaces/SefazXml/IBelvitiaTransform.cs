/*
 * Groups helpers that format numbers with a set count of decimals, parse strings or objects to
 * doubles with or without a default, encode to hex and SHA1, and serialize objects to XElement in
 * two variants.
 */
using System.Xml.Linq;

namespace MidaZa.Domain.Interfaces.SefazXml
{
    public interface IBelvitiaTransform
    {
        string EncodeToHexadecimal(string value);
        string EncodeToSHA1(string str);
        string FormataValor(object valor, int casasDecimais = 2);
        string FormataValor(string valor);
        string FormataValorDefault(double? valor, int casasDecimais);
        string FormataValorGreaterThanZero(object valor, int casasDecimais);
        XElement SerializeEntity(object entity);
        XElement SerializeEntityCfe(object entity);
        double StrToDouble(object obj);
        double StrToDouble(string sValor);
        double StrToDoubleDef(string sValor, double dbDefault);
    }
}
