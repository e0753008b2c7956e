namespace DanfeGenerator.Models
{
    /// <summary>
    /// What a DANFE print needs: the document XML, its lookup addresses, the logo and the print
    /// options chosen by the caller.
    /// </summary>
    public class DadosDanfe
    {
        public string Xml { get; set; }
        public string UrlAutorizacao { get; set; }
        public string UrlAutorizacaoChave { get; set; }
        public string UrlCancelamento { get; set; }
        public string ProtocoloEpec { get; set; }
        public string ImpDestConsumidor { get; set; }
        public string NomeAppMobileUF { get; set; }
        public string Mensagem { get; set; }
        /// <summary>
        /// Name of a <see cref="Models.RenderReportFormat"/> member: "PDF" or "PNG".
        /// </summary>
        public string RenderReportFormat { get; set; }
        public byte[] LogoBinary { get; set; }
        /// <summary>
        /// A <see cref="TipoEmissaoDanfe"/> value.
        /// </summary>
        public int Tipo { get; set; }
        public CustomizacaoDanfe Customizacao { get; set; }
        public bool ImprimeRodape { get; set; }
        public bool OcultarCodigoDeBarras { get; set; }
        public bool GerarValoresItens { get; set; }
        public bool ImprimeVlrNfe { get; set; }
        public bool ImprimeMarcaDagua { get; set; }
        public bool ImprimeInformacaoAdicionalProduto { get; set; }
    }
}
