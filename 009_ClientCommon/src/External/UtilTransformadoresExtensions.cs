/*
 * Extension-method forms of six UtilTransformadores helpers, each passing its arguments on
 * unchanged; RetornarConteudoEntre, GetVersao and RemoveAccent have no wrapper here.
 */
using System.Collections.Generic;

namespace Client.Common.External
{
    /// <summary>
    /// UtilTransformadores called on the text itself.
    /// </summary>
    public static class UtilTransformadoresExtensions
    {
        /// <summary>
        /// This can be called on a null string, because an extension call does not dereference it;
        /// a null text or tag gives an empty string.
        /// </summary>
        public static string GetConteudoTag(this string xml, string tag) => UtilTransformadores.GetConteudoTag(xml, tag);

        public static List<string> GetConteudoTagToList(this string xml, string tag) => UtilTransformadores.GetConteudoTagToList(xml, tag);

        public static string GetConteudoAtributo(this string xml, string atributo) => UtilTransformadores.GetConteudoAtributo(xml, atributo);

        public static string GetConteudoAtributoRecursivo(this string xml, string atributo) =>
            UtilTransformadores.GetConteudoAtributoRecursivo(xml, atributo);

        public static string GetXmlSemEspaco(this string xml) => UtilTransformadores.GetXmlSemEspaco(xml);

        public static string RemoveNodeAssinaturaResposta(this string xml) => UtilTransformadores.RemoveNodeAssinaturaResposta(xml);
    }
}
