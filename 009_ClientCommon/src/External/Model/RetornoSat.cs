/*
 * Holds one SAT answer as separate fields. Every member except bContingencia is a string, so
 * codes, amounts, timestamps and Base64 files stay as text, and nothing here checks their format.
 * Code that reads these fields parses them itself.
 */
namespace Client.Common.External.Model
{
    /// <summary>
    /// Answer of a SAT command: the pipe-separated fields of the device, named as the SAT specification names them.
    /// </summary>
    public class RetornoSat
    {
        public string numeroSessao { get; set; }

        public string EEEEE { get; set; }

        public string CCCC { get; set; }

        public string mensagem { get; set; }

        public string cod { get; set; }

        public string mensagemSEFAZ { get; set; }

        public string CSR { get; set; }

        /// <summary>
        /// Base64 text; ToBase64Decode turns it back into UTF-8 text.
        /// </summary>
        public string arquivoCFeBase64 { get; set; }

        public string timeStamp { get; set; }

        public string numDocFiscal { get; set; }

        public string chaveConsulta { get; set; }

        /// <summary>
        /// This is a string, so read it as a decimal with a fixed culture, as GetVersao does with
        /// InvariantCulture; otherwise a comma or a point may be misread.
        /// </summary>
        public string valorTotalCFe { get; set; }

        public string CPFCNPJValue { get; set; }

        public string assinaturaQRCOD { get; set; }

        public string ArquivoLogBase64 { get; set; }

        public string NSERIE { get; set; }

        public string TIPO_LAN { get; set; }

        public string LAN_IP { get; set; }

        public string LAN_MAC { get; set; }

        public string LAN_MASK { get; set; }

        public string LAN_GW { get; set; }

        public string LAN_DNS_1 { get; set; }

        public string LAN_DNS_2 { get; set; }

        public string STATUS_LAN { get; set; }

        public string NIVEL_BATERIA { get; set; }

        public string MT_TOTAL { get; set; }

        public string MT_USADA { get; set; }

        public string DH_ATUAL { get; set; }

        public string VER_SB { get; set; }

        public string VER_LAYOUT { get; set; }

        public string ULTIMO_CFE_SAT { get; set; }

        public string LISTA_INICIAL { get; set; }

        public string LISTA_FINAL { get; set; }

        public string DH_CFE { get; set; }

        public string DH_ULTIMA { get; set; }

        public string CERT_EMISSAO { get; set; }

        public string CERT_VENCIMENTO { get; set; }

        public string ESTADO_OPERACAO { get; set; }

        public string CNPJ_Software_House { get; set; }

        public string SignAC { get; set; }

        public string cStat { get; set; }

        public string dhRetorno { get; set; }

        /// <summary>
        /// This is the only non-string member, and it reads as false when never set.
        /// </summary>
        public bool bContingencia { get; set; }
    }
}
