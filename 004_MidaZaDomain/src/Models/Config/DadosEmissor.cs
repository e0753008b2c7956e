using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// The issuer's registration and settings as the cloud hands them to the client, which keeps
    /// them as JSON (emit.dadosEmissor) and to the tax calculator.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DadosEmissor
    {
        public byte Ambiente { get; set; }
        public int? Ambiente_Homologacao { get; set; }
        public string Bairro { get; set; }
        public string CNAE { get; set; }
        public string CNPJ_Software_House { get; set; }
        public int CRT { get; set; }
        public string Cep { get; set; }
        public string CnpjCpf { get; set; }
        public int? CodMunicipioIBge { get; set; }
        public string Complemento { get; set; }
        public bool Contingencia2Vias { get; set; }
        public string DDD { get; set; }
        public DateTime? DataAlteracao { get; set; }
        public string DescMunicipio { get; set; }
        public int Dias_Retroacao_Emissao_NFCe { get; set; }
        public int Dias_Retroacao_Emissao_NFe { get; set; }
        public List<Emissor_Situacao_Produtos> Emissor_Situacao_ProdutosList { get; set; }
        public string Endereco_API_SAP { get; set; }
        public int? Estado_Utiliza_CFe_SAT { get; set; }
        public string IE_PadLeft { get; set; }
        public string IdTokenGov { get; set; }
        public bool ImprimeInformacaoAdicionalProduto { get; set; }
        public int Inativo { get; set; }
        public string InscrEstadual { get; set; }
        public string InscrMunicipal { get; set; }
        public string Logradouro { get; set; }
        public MensagemImpressao MensagemImpressao { get; set; }
        public string MotivoInativacao { get; set; }
        public string NomeAppMobileUF { get; set; }
        public string Numero { get; set; }
        public bool OcultarCodigoBarrasCFeSAT { get; set; }
        public int Permite_Contingencia { get; set; }
        public string RazaoSocial { get; set; }
        public List<ResponsavelTecnico> ResponsavelTecnicoList { get; set; }
        public RodapeDanfe RodapeDanfe { get; set; }
        public string SignAC { get; set; }
        public string Telefone { get; set; }
        public int Tempo_Nova_Consulta { get; set; }
        public int? TimeOut_Comunicacao { get; set; }
        public string Token { get; set; }
        public string UF { get; set; }
        public List<URLDanfe> URLDanfeList { get; set; }
        public string UrlDanfe { get; set; }
        public string UrlDanfeConsulta { get; set; }
        public bool UtilizaDanfeEcologica { get; set; }
        public int Utiliza_Integrador_Sefaz { get; set; }
        public bool Utiliza_NT_2019_001 { get; set; }
        public bool Utiliza_NT_2020_005 { get; set; }
        public bool Utiliza_NT_2020_006 { get; set; }
        public bool Utiliza_NT_2021_004 { get; set; }
        public bool Utiliza_NT_2022_003 { get; set; }
        public bool Utiliza_NT_2023_001 { get; set; }
        public bool Utiliza_NT_2023_004 { get; set; }
        public bool Utiliza_NT_2024_003 { get; set; }
        public bool Utiliza_NT_2025_002 { get; set; }
        public bool Utiliza_NT_2025_002_v1_20 { get; set; }
        public bool Utiliza_NT_2025_002_v1_30 { get; set; }
        public DateTime ValidadeCertificado { get; set; }
        public string VersaoSchemaPadraoNFCe { get; set; }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>
    /// Whether the issuer may use one product (Produto is the TipoProduto value); Ativo 0 blocks it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Emissor_Situacao_Produtos
    {
        public int Ativo { get; set; }
        public string MotivoInativacao { get; set; }
        public int Produto { get; set; }
    }

    /// <summary>
    /// The message of interest the issuer wants printed on the DANFE when SEFAZ returns it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MensagemImpressao
    {
        public string Codigo { get; set; }
        public bool? GerarValoresItens { get; set; }
        public bool ImprimeMensagem { get; set; }
    }
}
