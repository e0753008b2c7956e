/*
 * Abstract base for request payloads that turns raw nullable flags and integer codes into typed
 * answers for callers. Each nullable bool is compared with true, so null reads as false, and blank
 * ScopedLog text reads as null. Integer codes become enums by parsing their decimal text.
 * SetAmbiente only writes TpAmb while GetTipoAmbiente reports None, so an environment already on
 * the payload wins over the one passed in.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Models.RequestPayload.Danfe;

namespace MidaZa.Domain.Models.RequestPayload
{
    [ExcludeFromCodeCoverage]
    public abstract class DadosBase
    {
        public bool? DevolveXml { get; set; }
        public int ExtensaoDanfe { get; set; }
        public bool? GeraDanfe { get; set; }
        public bool? GeraDanfe56mm { get; set; }
        public int IdProduto { get; set; }
        public string ScopedLog { get; set; }
        public byte TpAmb { get; set; }
        public int TpDanfe { get; set; }

        /// <summary>
        /// Private helper behind ShouldGenerateDanfe; null or false GeraDanfe both give false.
        /// </summary>
        private bool GenerateDanfe()
        {
            return true == GeraDanfe;
        }

        public bool DevolveXmlPdv()
        {
            return true == DevolveXml;
        }

        /// <summary>
        /// Parses the integer's text, so ExtensaoDanfe 0 maps to the RenderReportFormat member
        /// whose value is 0.
        /// </summary>
        public RenderReportFormat GetExtensaoDanfe()
        {
            return (RenderReportFormat)Enum.Parse(typeof(RenderReportFormat), ExtensaoDanfe.ToString());
        }

        public bool GetGeraDanfe56mm()
        {
            return true == GeraDanfe56mm;
        }

        public int GetIdProduto()
        {
            return IdProduto;
        }

        public string GetScopedLog()
        {
            // Empty or whitespace-only text is normalized to null, so callers only need a null
            // check.
            return string.IsNullOrWhiteSpace(ScopedLog) ? null : ScopedLog;
        }

        public SefazEnvironment GetTipoAmbiente()
        {
            // The byte is parsed through its decimal text; if parsing fails, None is returned
            // instead of throwing.
            return Enum.TryParse<SefazEnvironment>(TpAmb.ToString(), out var res) ? res : SefazEnvironment.None;
        }

        public TipoEmissaoDanfe GetTpDanfe()
        {
            return (TipoEmissaoDanfe)Enum.Parse(typeof(TipoEmissaoDanfe), TpDanfe.ToString());
        }

        public void SetAmbiente(byte ambiente)
        {
            // Guards against overwriting an environment already present; the value is only applied
            // while the current one reads as None.
            if (GetTipoAmbiente() == SefazEnvironment.None)
                TpAmb = ambiente;
        }

        public void SetDevolveXmlPdv(bool devolveXml)
        {
            this.DevolveXml = devolveXml;
        }

        public void SetIdProduto(TipoProduto tipoProduto)
        {
            // Stores tipoProduto.GetHashCode() as the id; GetIdProduto returns it unchanged.
            this.IdProduto = tipoProduto.GetHashCode();
        }

        /// <summary>
        /// Verifica se deve gerar DANFE
        /// </summary>
        /// <returns></returns>
        public bool ShouldGenerateDanfe()
        {
            // True when either flag is true. For example, GeraDanfe null with GeraDanfe56mm true
            // gives true, and both null gives false.
            var generateDanfe = GenerateDanfe();
            if (generateDanfe)
                return true;
            return true == GeraDanfe56mm;
        }
    }
}
