/*
 * Builds the one-line consumer text printed on an NFCe DANFE, either from the first destinatário
 * row of a DanfeDataSet or from the raw text of a delivery block. Both methods start from
 * "CONSUMIDOR - " and append each non-blank field with its own separator, so a missing field
 * leaves no stray comma or dash. They share no state and can be called in any order.
 */
using DanfeGenerator.Helpers;
using DanfeGenerator.Models;
using System.Text;

namespace DanfeGenerator.Common
{
    public class NFCeCommon
    {
        /// <summary>
        /// Needs at least one dest row. Example: documento "123", xNome "N", xMun "M", UF "SP",
        /// others blank gives "CONSUMIDOR - 123 - N, M, SP".
        /// </summary>
        public static string GetInfoConsumidor(DanfeDataSet danfeDataSet)
        {
            // A null documento yields an empty builder, which fails the check below and still gets
            // the prefix.
            var responseTxt = new StringBuilder(danfeDataSet.dest[0].documento);

            // The unidentified marker short-circuits, so no address fields are added for it.
            if (responseTxt.ToString() == "NÃO IDENTIFICADO")
                return "CONSUMIDOR NÃO IDENTIFICADO";

            responseTxt.Insert(0, "CONSUMIDOR - ");
            if (!string.IsNullOrWhiteSpace(danfeDataSet.dest[0].CPF)) responseTxt.Append(" " + danfeDataSet.dest[0].CPF);
            if (!string.IsNullOrWhiteSpace(danfeDataSet.dest[0].xNome)) responseTxt.Append(" - " + danfeDataSet.dest[0].xNome);
            if (!string.IsNullOrWhiteSpace(danfeDataSet.dest[0].xLgr)) responseTxt.Append(" - " + danfeDataSet.dest[0].xLgr);
            if (!string.IsNullOrWhiteSpace(danfeDataSet.dest[0].nro)) responseTxt.Append(", " + danfeDataSet.dest[0].nro);
            if (!string.IsNullOrWhiteSpace(danfeDataSet.dest[0].xCpl)) responseTxt.Append(", " + danfeDataSet.dest[0].xCpl);
            if (!string.IsNullOrWhiteSpace(danfeDataSet.dest[0].xBairro)) responseTxt.Append(", " + danfeDataSet.dest[0].xBairro);
            if (!string.IsNullOrWhiteSpace(danfeDataSet.dest[0].xMun)) responseTxt.Append(", " + danfeDataSet.dest[0].xMun);
            if (!string.IsNullOrWhiteSpace(danfeDataSet.dest[0].UF)) responseTxt.Append(", " + danfeDataSet.dest[0].UF);

            return responseTxt.ToString();
        }

        /// <summary>
        /// The delivery text is searched tag by tag with UtilDanfeGenerator.GetConteudoTag.
        /// </summary>
        public static string GetInfoEntrega(string entrega)
        {
            var cpf = UtilDanfeGenerator.GetConteudoTag(entrega, "CPF");
            var cnpj = UtilDanfeGenerator.GetConteudoTag(entrega, "CNPJ");
            var nome = UtilDanfeGenerator.GetConteudoTag(entrega, "xNome");
            var logradouro = UtilDanfeGenerator.GetConteudoTag(entrega, "xLgr");
            var numero = UtilDanfeGenerator.GetConteudoTag(entrega, "nro");
            var complemento = UtilDanfeGenerator.GetConteudoTag(entrega, "xCpl");
            var bairro = UtilDanfeGenerator.GetConteudoTag(entrega, "xBairro");
            var codigoMunicipio = UtilDanfeGenerator.GetConteudoTag(entrega, "cMun");
            var nomeMunicipio = UtilDanfeGenerator.GetConteudoTag(entrega, "xMun");
            var uf = UtilDanfeGenerator.GetConteudoTag(entrega, "UF");

            // Unlike GetInfoConsumidor, no document field is placed in front; CPF or CNPJ gets its
            // own label instead.
            var responseTxt = new StringBuilder("CONSUMIDOR - ");

            if (!string.IsNullOrWhiteSpace(cpf))
                responseTxt.Append("CPF - " + cpf);

            if (!string.IsNullOrWhiteSpace(cnpj))
                responseTxt.Append("CNPJ - " + cnpj);

            if (!string.IsNullOrWhiteSpace(nome))
                responseTxt.Append(" - " + nome);

            if (!string.IsNullOrWhiteSpace(logradouro))
                responseTxt.Append(" - " + logradouro);

            if (!string.IsNullOrWhiteSpace(numero))
                responseTxt.Append(", " + numero);

            if (!string.IsNullOrWhiteSpace(complemento))
                responseTxt.Append(", " + complemento);

            if (!string.IsNullOrWhiteSpace(bairro))
                responseTxt.Append(", " + bairro);

            // The municipality code is printed before the municipality name when both are present.
            if (!string.IsNullOrWhiteSpace(codigoMunicipio))
                responseTxt.Append(", " + codigoMunicipio);

            if (!string.IsNullOrWhiteSpace(nomeMunicipio))
                responseTxt.Append(", " + nomeMunicipio);

            if (!string.IsNullOrWhiteSpace(uf))
                responseTxt.Append(", " + uf);

            return responseTxt.ToString();
        }

    }
}
