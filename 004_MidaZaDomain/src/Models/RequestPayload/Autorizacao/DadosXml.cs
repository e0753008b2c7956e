/*
 * Reads note metadata out of the XML string in Xml once and caches it in private fields: an access
 * key, a CNPJ element, an email, the note number, series, environment and emission type. Every
 * getter that needs these values calls Initialize first, and a flag limits the parse to the first
 * such call. EmailNfce and TpAmb take priority over the XML, but they are only consulted during
 * that first call. The remaining getters read plain properties directly, or turn numeric
 * properties into enums.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces.RequestPayload;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    public class DadosXml : ICustomData
    {
        /// <summary>
        /// Filled from the first CNPJ element by Initialize and returned by GetCnpj; Initialize
        /// never reads or writes the public Cnpj property.
        /// </summary>
        private string cnpj = null;

        private string email = null;

        /// <summary>
        /// Cleared before Xml is checked, so an empty or unparsable Xml is not parsed again on
        /// later getter calls.
        /// </summary>
        private bool initializeAttributes = true;

        private string keyNfce = null;

        /// <summary>
        /// Stays 0 when nNF is missing or is not a valid long.
        /// </summary>
        private long numeroNota;

        /// <summary>
        /// Stays null unless serie parses as an int.
        /// </summary>
        private string serie = null;

        /// <summary>
        /// Remains None unless TpAmb is positive or a parsable tpAmb element is found; SetAmbiente
        /// treats None as "not found".
        /// </summary>
        private SefazEnvironment tipoAmbiente = SefazEnvironment.None;

        /// <summary>
        /// The Normal default is kept when tpEmis is absent or cannot be parsed.
        /// </summary>
        private TipoEmissao tipoEmissao = TipoEmissao.Normal;

        public string Cnpj { get; set; }

        [ExcludeFromCodeCoverage]
        public DanfeParams DanfeParams { get; set; }

        public string DataHoraAutorizacao_SAT { get; set; }

        public string Descricao_Status_SAT { get; set; }

        /// <summary>
        /// The nullable flags DevolveXml, GeraDanfe and GeraDanfe56mm count as true only when they
        /// hold true; null behaves like false.
        /// </summary>
        public bool? DevolveXml { get; set; }

        public string Email_SAT { get; set; }

        public string EmailNfce { get; set; }

        [ExcludeFromCodeCoverage]
        public int ExtensaoDanfe { get; set; }

        public bool? GeraDanfe { get; set; }

        public bool? GeraDanfe56mm { get; set; }

        [ExcludeFromCodeCoverage]
        public string ImpDestConsumidor { get; set; }

        public string numeroCaixa { get; set; }

        [ExcludeFromCodeCoverage]
        public string ScopedLog { get; set; }

        public string Status_SAT { get; set; }

        /// <summary>
        /// A positive TpAmb overrides tpAmb from the XML, but only if it is set before the first
        /// call that runs Initialize.
        /// </summary>
        public int TpAmb { get; set; }

        public int TpDanfe { get; set; }

        /// <summary>
        /// Parsed at most once, so changes made after the first Initialize call are not seen by
        /// GetChave, GetCnpj, GetEmail and the other caching getters.
        /// </summary>
        public string Xml { get; set; }

        public string XmlDistribuicao_SAT { get; set; }

        public string XURLDanfe_SAT { get; set; }

        /// <summary>
        /// A non-empty EmailNfce wins; otherwise the value comes from the email element inside the
        /// first dest element, and it is null when either element is missing.
        /// </summary>
        private void FillEmail(XDocument document)
        {
            if (!string.IsNullOrEmpty(this.EmailNfce))
            {
                this.email = this.EmailNfce;
            }
            else
            {
                XElement xElement = document.GetFirstElementByName("dest");
                this.email = xElement?.GetFirstElementByName("email")?.Value;
            }
        }

        private void FillNumeroNota(XDocument document)
        {
            // For example, nNF "123" gives 123, while "12a" or a missing element gives 0.
            string value = document.GetFirstElementByName("nNF")?.Value;
            if (!long.TryParse(value, out this.numeroNota))
            {
                this.numeroNota = 0;
            }
        }

        private void FillSerie(XDocument document)
        {
            string value = document.GetFirstElementByName("serie")?.Value;
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            int num;
            if (!int.TryParse(value, out num))
            {
                return;
            }
            // The round trip through int normalizes the text, so "007" is stored as "7".
            this.serie = num.ToString();
        }

        private void FillTipoAmbiente(XDocument document)
        {
            // The value is cast without a range check, so any positive int becomes the
            // environment.
            if (this.TpAmb > 0)
            {
                this.tipoAmbiente = (SefazEnvironment)this.TpAmb;
            }
            else
            {
                string value = document.GetFirstElementByName("tpAmb")?.Value;
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                SefazEnvironment result;
                // Enum.TryParse accepts names as well as numeric text, and numeric text succeeds
                // even for a value that is not defined in the enum.
                if (!Enum.TryParse(value, out result))
                {
                    return;
                }
                this.tipoAmbiente = result;
            }
        }

        private void FillTipoEmissao(XDocument document)
        {
            string value = document.GetFirstElementByName("tpEmis")?.Value;
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            TipoEmissao result;
            if (!Enum.TryParse(value, out result))
            {
                return;
            }
            this.tipoEmissao = result;
        }

        [ExcludeFromCodeCoverage]
        private bool GenerateDanfe()
        {
            bool? generateDanfe = this.GeraDanfe;
            bool trueValue = true;
            // Gives true only when GeraDanfe holds true; both null and false give false.
            if ((generateDanfe.GetValueOrDefault() == trueValue) & (generateDanfe != null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each Fill step reads the same parsed document; the early returns leave every cached
        /// field at its default.
        /// </summary>
        private void Initialize()
        {
            if (!this.initializeAttributes)
            {
                return;
            }
            this.initializeAttributes = false;
            if (string.IsNullOrEmpty(this.Xml))
            {
                return;
            }
            XDocument document;
            if (!XDocumentHelper.TryParse(this.Xml, out document))
            {
                return;
            }
            this.FillEmail(document);
            this.FillTipoAmbiente(document);
            this.FillNumeroNota(document);
            this.FillSerie(document);
            this.FillTipoEmissao(document);
            this.keyNfce = document.GetChaveNotaFromIdAttribute();
            this.cnpj = document.GetFirstElementByName("CNPJ")?.Value;
        }

        [ExcludeFromCodeCoverage]
        public bool DevolveXmlPdv()
        {
            bool? devolveXml = this.DevolveXml;
            bool trueValue = true;
            if ((devolveXml.GetValueOrDefault() == trueValue) & (devolveXml != null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Whichever caching getter is called first fixes the values that all of them return for
        /// the rest of the instance's life.
        /// </summary>
        public string GetChave()
        {
            this.Initialize();
            return this.keyNfce;
        }

        public string GetCnpj()
        {
            this.Initialize();
            return this.cnpj;
        }

        public string GetEmail()
        {
            this.Initialize();
            return this.email;
        }

        [ExcludeFromCodeCoverage]
        public RenderReportFormat GetExtensaoDanfe()
        {
            // Enum.Parse is given numeric text, so an undefined ExtensaoDanfe number still parses
            // into a numeric enum value.
            return (RenderReportFormat)Enum.Parse(typeof(RenderReportFormat), this.ExtensaoDanfe.ToString());
        }

        [ExcludeFromCodeCoverage]
        public bool GetGeraDanfe56mm()
        {
            bool? generateDanfe56mm = this.GeraDanfe56mm;
            bool trueValue = true;
            return (generateDanfe56mm.GetValueOrDefault() == trueValue) & (generateDanfe56mm != null);
        }

        [ExcludeFromCodeCoverage]
        public int GetIdProduto()
        {
            // Returns the NFCe product id no matter what the instance holds.
            return TipoProduto.NFCe.ToIntValue();
        }

        public long GetNumeroNota()
        {
            this.Initialize();
            return this.numeroNota;
        }

        [ExcludeFromCodeCoverage]
        public string GetScopedLog()
        {
            return this.ScopedLog;
        }

        public string GetSerie()
        {
            this.Initialize();
            return this.serie;
        }

        public SefazEnvironment GetTipoAmbiente()
        {
            this.Initialize();
            return this.tipoAmbiente;
        }

        public TipoEmissao GetTipoEmissao()
        {
            this.Initialize();
            return this.tipoEmissao;
        }

        [ExcludeFromCodeCoverage]
        public TipoEmissaoDanfe GetTpDanfe()
        {
            return (TipoEmissaoDanfe)Enum.Parse(typeof(TipoEmissaoDanfe), this.TpDanfe.ToString());
        }

        [ExcludeFromCodeCoverage]
        public void SetAmbiente(byte ambiente)
        {
            // Reading the environment here runs Initialize; for example, ambiente 2 sets TpAmb to
            // 2 only if neither TpAmb nor tpAmb produced a value.
            SefazEnvironment tipoAmbiente = this.GetTipoAmbiente();
            if (tipoAmbiente == SefazEnvironment.None)
            {
                this.TpAmb = ambiente;
            }
        }

        [ExcludeFromCodeCoverage]
        public void SetDevolveXmlPdv(bool devolveXml)
        {
            this.DevolveXml = devolveXml;
        }

        [ExcludeFromCodeCoverage]
        public bool ShouldGenerateDanfe()
        {
            // Returns true if either GeraDanfe or GeraDanfe56mm holds true.
            bool result = this.GenerateDanfe();
            if (result)
            {
                return true;
            }
            bool? generateDanfe56mm = this.GeraDanfe56mm;
            bool trueValue = true;
            if ((generateDanfe56mm.GetValueOrDefault() == trueValue) & (generateDanfe56mm != null))
            {
                return true;
            }
            return false;
        }
    }
}
