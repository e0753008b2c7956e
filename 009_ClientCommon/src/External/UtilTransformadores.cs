using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Client.Common.External
{
    /// <summary>
    /// Reads fiscal XML as text, so that fragments and documents that do not parse can be read too.
    /// A tag's content is its text when it holds no element, and the whole element with its tag
    /// and attributes when it does, so its attributes and children can be read from it in turn.
    /// </summary>
    public static class UtilTransformadores
    {
        public static string GetConteudoTag(string xml, string tag) =>
            GetConteudoTagToList(xml, tag).FirstOrDefault() ?? string.Empty;

        public static List<string> GetConteudoTagToList(string xml, string tag)
        {
            var lista = new List<string>();
            if (string.IsNullOrEmpty(xml) || string.IsNullOrEmpty(tag))
            {
                return lista;
            }

            var busca = 0;
            while (true)
            {
                var inicio = IndexOfOpeningTag(xml, tag, busca);
                if (inicio < 0)
                {
                    return lista;
                }

                var fimAbertura = xml.IndexOf('>', inicio);
                if (fimAbertura < 0)
                {
                    return lista;
                }

                if (xml[fimAbertura - 1] == '/')
                {
                    lista.Add(string.Empty);
                    busca = fimAbertura;
                    continue;
                }

                var fechamento = "</" + tag + ">";
                var fim = xml.IndexOf(fechamento, fimAbertura, StringComparison.Ordinal);
                if (fim < 0)
                {
                    return lista;
                }

                var conteudo = xml.Substring(fimAbertura + 1, fim - fimAbertura - 1);
                lista.Add(conteudo.Contains('<') ? xml.Substring(inicio, fim + fechamento.Length - inicio) : conteudo);
                busca = fim + fechamento.Length;
            }
        }

        /// <summary>
        /// Value of the attribute in the first tag of the text.
        /// </summary>
        public static string GetConteudoAtributo(string xml, string atributo)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return string.Empty;
            }

            var fimTag = xml.IndexOf('>');
            return GetConteudoAtributoRecursivo(fimTag < 0 ? xml : xml.Substring(0, fimTag + 1), atributo);
        }

        /// <summary>
        /// Value of the first occurrence of the attribute anywhere in the text.
        /// </summary>
        public static string GetConteudoAtributoRecursivo(string xml, string atributo)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return string.Empty;
            }

            var match = Regex.Match(xml, @"\s" + Regex.Escape(atributo) + @"\s*=\s*(""([^""]*)""|'([^']*)')");
            return match.Success ? match.Groups[2].Value + match.Groups[3].Value : string.Empty;
        }

        /// <summary>
        /// Text between the first inicio and the next fim after it; empty when either is missing.
        /// </summary>
        public static string RetornarConteudoEntre(string texto, string inicio, string fim)
        {
            if (string.IsNullOrEmpty(texto))
            {
                return string.Empty;
            }

            var posInicio = texto.IndexOf(inicio, StringComparison.Ordinal);
            if (posInicio < 0)
            {
                return string.Empty;
            }

            posInicio += inicio.Length;
            var posFim = texto.IndexOf(fim, posInicio, StringComparison.Ordinal);
            return posFim < 0 ? string.Empty : texto.Substring(posInicio, posFim - posInicio);
        }

        /// <summary>
        /// Schema version ("4.00", "0.07") as a number to compare; blank or not a number is 0.
        /// </summary>
        public static decimal GetVersao(string versao) =>
            decimal.TryParse(versao, NumberStyles.Number, CultureInfo.InvariantCulture, out var valor) ? valor : 0;

        public static string GetXmlSemEspaco(string xml) =>
            string.IsNullOrEmpty(xml) ? xml : Regex.Replace(xml.Replace("\r", "").Replace("\n", "").Replace("\t", ""), @">\s+<", "><").Trim();

        public static string RemoveAccent(string texto)
        {
            if (string.IsNullOrEmpty(texto))
            {
                return texto;
            }

            var sb = new StringBuilder();
            foreach (var c in texto.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(c);
                }
            }

            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Removes the signatures of the authority's answers (protocol, event and inutilization
        /// returns); the document's own signature stays. A text that does not parse is returned as
        /// it came.
        /// </summary>
        public static string RemoveNodeAssinaturaResposta(string xml)
        {
            try
            {
                var documento = XDocument.Parse(xml, LoadOptions.PreserveWhitespace);
                var respostas = new[] { "protNFe", "retEvento", "retInutNFe", "retCancNFe" };
                documento.Descendants()
                    .Where(e => e.Name.LocalName == "Signature" && e.Ancestors().Any(a => respostas.Contains(a.Name.LocalName)))
                    .ToList()
                    .ForEach(e => e.Remove());
                return documento.Declaration == null ? documento.ToString(SaveOptions.DisableFormatting) : documento.Declaration + documento.ToString(SaveOptions.DisableFormatting);
            }
            catch (Exception)
            {
                return xml;
            }
        }

        private static int IndexOfOpeningTag(string xml, string tag, int inicio)
        {
            var abertura = "<" + tag;
            while (true)
            {
                var pos = xml.IndexOf(abertura, inicio, StringComparison.Ordinal);
                if (pos < 0 || pos + abertura.Length >= xml.Length)
                {
                    return -1;
                }

                var seguinte = xml[pos + abertura.Length];
                if (seguinte == '>' || seguinte == '/' || char.IsWhiteSpace(seguinte))
                {
                    return pos;
                }

                inicio = pos + abertura.Length;
            }
        }
    }
}
