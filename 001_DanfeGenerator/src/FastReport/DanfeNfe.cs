/*
 * Builds the full-page A4 DANFE report. The constructor passes a fixed XML layout to
 * LoadFromString and then calls InternalInit, so the parameter dictionary, page, bands and objects
 * all exist before a caller sets any parameter. Fixed captions are literal text, while data values
 * are bracketed expressions such as [p_numNF] that resolve against the dictionary declared at the
 * top of the layout. The page has 5 mm margins and the CANCELADA watermark enabled by default.
 */
namespace FastReport
{
    /// <summary>
    /// Layout of the NF-e DANFE on A4 paper, portrait.
    /// Each band shows the parameters its handler sets in the report class, and the item and
    /// installment tables have the rows their ManualBuild prints (one installment a row). The page
    /// carries the cancelled mark, which the report code switches off for a note not cancelled.
    /// </summary>
    public class DanfeNfe : Report
    {
        public Report Report;
        public FastReport.Engine.ReportEngine Engine;
        public ReportPage NFe;
        public PageHeaderBand PageHeader;
        public DataBand DivisaoI;
        public DataBand DivisaoII;
        public DataBand DivisaoIII;
        public DataBand DivisaoIV;
        public DataBand DivisaoV;
        public DataBand DivisaoVI;
        public DataBand DivisaoVII;
        public PageFooterBand PageFooter1;
        public FastReport.Table.TableObject Table2;
        public TextObject lblInfosLocEntrTitle;
        public PictureObject logoNFe;
        public PictureObject imgRodape;
        public TextObject lblMsgRodape;
        public TextObject lblRecebProdTitle;
        public TextObject lblDataRecebTitle;
        public TextObject lblNatOpTitle;
        public TextObject txtRecebNomeEmit;
        public ContainerObject Container1;
        public ContainerObject Container2;
        public ContainerObject Container3;
        public ContainerObject Container6;
        public ContainerObject Container8;
        public ContainerObject Container10;
        public FastReport.Barcode.BarcodeObject Barcode2;
        public TextObject lblProtAutTitle;
        public TextObject lblSiteTitle;
        public TextObject lblInfProt;
        public TextObject lblConsultAutTitle;
        public TextObject lblHtmlFazenda;
        public FastReport.Table.TableObject Table1;
        public TextObject CtDestName;
        public TextObject TxDestName;
        public TextObject TxVlrDestName;
        public TextObject CtVlrDoc;
        public TextObject TxValorNota;
        public TextObject TxVlrTotalNota;
        public FastReport.Table.TableRow Row3;

        public DanfeNfe()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Widths use FastReport's 3.78 units per millimetre. The printable width is 210 minus two
        /// 5 mm margins, which is 200 mm, or 756 units. That width is split into three 252-unit
        /// columns, or into fifteen 50.40-unit columns for the item table.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = @"<?xml version='1.0' encoding='utf-8'?>
<Report>
  <Dictionary>
    <Parameter Name='p_NomeEmit'/>
    <Parameter Name='p_EndEmit'/>
    <Parameter Name='p_CidadeUFEmit'/>
    <Parameter Name='p_CepEmit'/>
    <Parameter Name='p_TelEmit'/>
    <Parameter Name='p_DtEmi'/>
    <Parameter Name='p_Barcode2'/>
    <Parameter Name='p_IEEmit'/>
    <Parameter Name='p_IESTEmit'/>
    <Parameter Name='p_CNPJEmit'/>
    <Parameter Name='p_DtEntSai'/>
    <Parameter Name='p_HrSaida'/>
    <Parameter Name='p_nDup'/>
    <Parameter Name='p_DtVenc'/>
    <Parameter Name='p_vDup'/>
    <Parameter Name='p_NomeTransp'/>
    <Parameter Name='p_veicRNTC'/>
    <Parameter Name='p_veiPlaca'/>
    <Parameter Name='p_veicUF'/>
    <Parameter Name='p_Documento'/>
    <Parameter Name='p_TranspEnder'/>
    <Parameter Name='p_TranspMun'/>
    <Parameter Name='p_TranspUF'/>
    <Parameter Name='p_TranspIE'/>
    <Parameter Name='p_TranspQtdVol'/>
    <Parameter Name='p_TranspEsp'/>
    <Parameter Name='p_TranspMarca'/>
    <Parameter Name='p_TranspNumVol'/>
    <Parameter Name='p_TranpPesoBruto'/>
    <Parameter Name='p_TranspPesoLiq'/>
    <Parameter Name='p_CST'/>
    <Parameter Name='p_PercIPI'/>
    <Parameter Name='p_InfComplAdd'/>
    <Parameter Name='p_TotalISSQN'/>
    <Parameter Name='p_BCISSQN'/>
    <Parameter Name='p_VlrISSQN'/>
    <Parameter Name='p_InfCompl'/>
    <Parameter Name='p_MsgImpressao'/>
    <Parameter Name='p_NomeEntr'/>
    <Parameter Name='p_CNPJEntr'/>
    <Parameter Name='p_IEEntr'/>
    <Parameter Name='p_EnderEntr'/>
    <Parameter Name='p_BairroEntr'/>
    <Parameter Name='p_CEPEntr'/>
    <Parameter Name='p_MunEntr'/>
    <Parameter Name='p_UFEntr'/>
    <Parameter Name='p_FoneEntr'/>
    <Parameter Name='p_numNF'/>
    <Parameter Name='p_serie'/>
    <Parameter Name='p_tipoNF'/>
    <Parameter Name='p_chaveNFe'/>
    <Parameter Name='p_natOper'/>
    <Parameter Name='p_ProtAutorizacao'/>
    <Parameter Name='p_DestNome'/>
    <Parameter Name='p_DestCNPJ'/>
    <Parameter Name='p_DestEndereco'/>
    <Parameter Name='p_DestBairro'/>
    <Parameter Name='p_DestCEP'/>
    <Parameter Name='p_DestMunicipio'/>
    <Parameter Name='p_DestFone'/>
    <Parameter Name='p_DestUF'/>
    <Parameter Name='p_DestIE'/>
    <Parameter Name='p_vlrBC'/>
    <Parameter Name='p_vlrICMS'/>
    <Parameter Name='p_BCST'/>
    <Parameter Name='p_ICMSST'/>
    <Parameter Name='p_VlrTotalProd'/>
    <Parameter Name='p_VlrFrete'/>
    <Parameter Name='p_VlrSeguro'/>
    <Parameter Name='p_VlrDesconto'/>
    <Parameter Name='p_VlrOutro'/>
    <Parameter Name='p_VlrTotalIPI'/>
    <Parameter Name='p_VlrAproxTrib'/>
    <Parameter Name='p_VlrTotalNF'/>
    <Parameter Name='p_modFrete'/>
    <Parameter Name='p_CodProd'/>
    <Parameter Name='p_DescProd'/>
    <Parameter Name='p_NCM'/>
    <Parameter Name='p_CFOP'/>
    <Parameter Name='p_UnidadeProd'/>
    <Parameter Name='p_QtdeProd'/>
    <Parameter Name='p_VlrUnitario'/>
    <Parameter Name='p_VlrTotalUnidProd'/>
    <Parameter Name='p_BCICMSProd'/>
    <Parameter Name='p_VlrIPI'/>
    <Parameter Name='p_PercICMS'/>
    <Parameter Name='p_IM'/>
    <Parameter Name='p_VlrAproxTribProd'/>
    <Parameter Name='p_vlrICMSProd'/>
    <Parameter Name='p_infAdProd'/>
    <Parameter Name='p_NomeFant'/>
  </Dictionary>
  <ReportPage Name='NFe' PaperWidth='210' PaperHeight='297' LeftMargin='5' TopMargin='5' RightMargin='5' BottomMargin='5' Watermark.Enabled='true' Watermark.Text='CANCELADA'>
    <PageHeaderBand Name='PageHeader' Width='756.00' Height='235.80'>
      <TextObject Name='txt_numNF' Left='0.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_numNF]' Font='Arial, 8pt'/>
      <TextObject Name='txt_serie' Left='252.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_serie]' Font='Arial, 8pt'/>
      <TextObject Name='txt_tipoNF' Left='504.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_tipoNF]' Font='Arial, 8pt'/>
      <TextObject Name='txt_NomeFant' Left='0.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_NomeFant]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DestNome' Left='252.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_DestNome]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrTotalNF' Left='504.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_VlrTotalNF]' Font='Arial, 8pt'/>
      <TextObject Name='txt_NomeEmit' Left='0.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_NomeEmit]' Font='Arial, 8pt'/>
      <TextObject Name='txt_EndEmit' Left='252.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_EndEmit]' Font='Arial, 8pt'/>
      <TextObject Name='txt_CidadeUFEmit' Left='504.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_CidadeUFEmit]' Font='Arial, 8pt'/>
      <TextObject Name='txt_CepEmit' Left='0.00' Top='36.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_CepEmit]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TelEmit' Left='252.00' Top='36.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_TelEmit]' Font='Arial, 8pt'/>
      <TextObject Name='txt_IEEmit' Left='504.00' Top='36.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_IEEmit]' Font='Arial, 8pt'/>
      <TextObject Name='txt_IESTEmit' Left='0.00' Top='48.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_IESTEmit]' Font='Arial, 8pt'/>
      <TextObject Name='txt_CNPJEmit' Left='252.00' Top='48.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_CNPJEmit]' Font='Arial, 8pt'/>
      <TextObject Name='txt_chaveNFe' Left='504.00' Top='48.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_chaveNFe]' Font='Arial, 8pt'/>
      <TextObject Name='txt_natOper' Left='0.00' Top='60.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_natOper]' Font='Arial, 8pt'/>
      <TextObject Name='txt_ProtAutorizacao' Left='252.00' Top='60.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_ProtAutorizacao]' Font='Arial, 8pt'/>
      <BarcodeObject Name='bc_Barcode2' Top='72.00' Width='756.00' Height='24.00' Text='[p_Barcode2]' ShowText='true'/>
      <PictureObject Name='logoNFe' Top='96.00' Width='56.7' Height='37.8'/>
      <TextObject Name='lblRecebProdTitle' Left='0.00' Top='133.80' Width='252.00' Height='12.00' CanGrow='true' Text='RECEBEMOS DE' Font='Arial, 8pt'/>
      <TextObject Name='lblDataRecebTitle' Left='252.00' Top='133.80' Width='252.00' Height='12.00' CanGrow='true' Text='DATA DE RECEBIMENTO' Font='Arial, 8pt'/>
      <TextObject Name='lblNatOpTitle' Left='504.00' Top='133.80' Width='252.00' Height='12.00' CanGrow='true' Text='NATUREZA DA OPERAÇÃO' Font='Arial, 8pt'/>
      <TextObject Name='txtRecebNomeEmit' Left='0.00' Top='145.80' Width='252.00' Height='12.00' CanGrow='true' Text='[p_NomeEmit]' Font='Arial, 8pt'/>
      <ContainerObject Name='Container1' Top='157.80' Width='756.00' Height='1'/>
      <ContainerObject Name='Container2' Top='158.80' Width='756.00' Height='1'/>
      <ContainerObject Name='Container3' Top='159.80' Width='756.00' Height='1'/>
      <ContainerObject Name='Container6' Top='160.80' Width='756.00' Height='1'/>
      <ContainerObject Name='Container8' Top='161.80' Width='756.00' Height='1'/>
      <ContainerObject Name='Container10' Top='162.80' Width='756.00' Height='1'/>
      <BarcodeObject Name='Barcode2' Top='163.80' Width='756.00' Height='24.00' Text='[p_Barcode2]'/>
      <TextObject Name='lblProtAutTitle' Left='0.00' Top='187.80' Width='252.00' Height='12.00' CanGrow='true' Text='PROTOCOLO DE AUTORIZAÇÃO DE USO' Font='Arial, 8pt'/>
      <TextObject Name='lblSiteTitle' Left='252.00' Top='187.80' Width='252.00' Height='0.00' CanGrow='true' Text='' Font='Arial, 8pt'/>
      <TextObject Name='lblInfProt' Left='504.00' Top='187.80' Width='252.00' Height='0.00' CanGrow='true' Text='' Font='Arial, 8pt'/>
      <TextObject Name='lblConsultAutTitle' Left='0.00' Top='199.80' Width='252.00' Height='12.00' CanGrow='true' Text='Consulta de autenticidade no portal nacional da NF-e' Font='Arial, 8pt'/>
      <TextObject Name='lblHtmlFazenda' Left='252.00' Top='199.80' Width='252.00' Height='12.00' CanGrow='true' Text='www.nfe.fazenda.gov.br/portal' Font='Arial, 8pt'/>
      <TextObject Name='CtDestName' Left='504.00' Top='199.80' Width='252.00' Height='0.00' CanGrow='true' Text='' Font='Arial, 8pt'/>
      <TextObject Name='TxDestName' Left='0.00' Top='211.80' Width='252.00' Height='12.00' CanGrow='true' Text='DESTINATÁRIO' Font='Arial, 8pt'/>
      <TextObject Name='TxVlrDestName' Left='252.00' Top='211.80' Width='252.00' Height='12.00' CanGrow='true' Text='[p_DestNome]' Font='Arial, 8pt'/>
      <TextObject Name='CtVlrDoc' Left='504.00' Top='211.80' Width='252.00' Height='0.00' CanGrow='true' Text='' Font='Arial, 8pt'/>
      <TextObject Name='TxValorNota' Left='0.00' Top='223.80' Width='252.00' Height='12.00' CanGrow='true' Text='VALOR TOTAL' Font='Arial, 8pt'/>
      <TextObject Name='TxVlrTotalNota' Left='252.00' Top='223.80' Width='252.00' Height='12.00' CanGrow='true' Text='[p_VlrTotalNF]' Font='Arial, 8pt'/>
    </PageHeaderBand>
    <DataBand Name='DivisaoI' Width='756.00' Height='48.00'>
      <TextObject Name='txt_DestCNPJ' Left='0.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_DestCNPJ]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DtEmi' Left='252.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_DtEmi]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DestEndereco' Left='504.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_DestEndereco]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DestBairro' Left='0.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_DestBairro]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DestCEP' Left='252.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_DestCEP]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DtEntSai' Left='504.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_DtEntSai]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DestMunicipio' Left='0.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_DestMunicipio]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DestFone' Left='252.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_DestFone]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DestUF' Left='504.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_DestUF]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DestIE' Left='0.00' Top='36.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_DestIE]' Font='Arial, 8pt'/>
      <TextObject Name='txt_HrSaida' Left='252.00' Top='36.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_HrSaida]' Font='Arial, 8pt'/>
    </DataBand>
    <DataBand Name='DivisaoII' Width='756.00' Height='36.00'>
      <TextObject Name='txt_NomeEntr' Left='0.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_NomeEntr]' Font='Arial, 8pt'/>
      <TextObject Name='txt_EnderEntr' Left='252.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_EnderEntr]' Font='Arial, 8pt'/>
      <TextObject Name='txt_MunEntr' Left='504.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_MunEntr]' Font='Arial, 8pt'/>
      <TextObject Name='txt_CNPJEntr' Left='0.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_CNPJEntr]' Font='Arial, 8pt'/>
      <TextObject Name='txt_BairroEntr' Left='252.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_BairroEntr]' Font='Arial, 8pt'/>
      <TextObject Name='txt_UFEntr' Left='504.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_UFEntr]' Font='Arial, 8pt'/>
      <TextObject Name='txt_IEEntr' Left='0.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_IEEntr]' Font='Arial, 8pt'/>
      <TextObject Name='txt_CEPEntr' Left='252.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_CEPEntr]' Font='Arial, 8pt'/>
      <TextObject Name='txt_FoneEntr' Left='504.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_FoneEntr]' Font='Arial, 8pt'/>
      <TextObject Name='lblInfosLocEntrTitle' Left='0.00' Top='36.00' Width='252.00' Height='0.00' CanGrow='true' Text='' Font='Arial, 8pt'/>
    </DataBand>
    <DataBand Name='DivisaoIII' Width='756.00' Height='48.00'>
      <TextObject Name='lblNumDupTitle' Left='0.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='NÚMERO' Font='Arial, 8pt'/>
      <TextObject Name='lblVencDupTitle' Left='252.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='VENCIMENTO' Font='Arial, 8pt'/>
      <TextObject Name='lblValorDupTitle' Left='504.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='VALOR' Font='Arial, 8pt'/>
      <TableObject Name='Table2' Top='12.00' Width='756.00' Height='36.00'>
        <TableColumn Name='Table2Column1' Width='252.00'/>
        <TableColumn Name='Table2Column2' Width='252.00'/>
        <TableColumn Name='Table2Column3' Width='252.00'/>
        <TableRow Name='Row1' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table2Cell11' Text='[p_nDup]' Font='Arial, 8pt'/>
          <TableCell Name='Table2Cell12' Text='[p_DtVenc]' Font='Arial, 8pt'/>
          <TableCell Name='Table2Cell13' Text='[p_vDup]' Font='Arial, 8pt'/>
        </TableRow>
        <TableRow Name='Row2' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table2Cell21' Text='' Font='Arial, 8pt'/>
        </TableRow>
        <TableRow Name='Row3' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table2Cell31' Text='' Font='Arial, 8pt'/>
        </TableRow>
      </TableObject>
    </DataBand>
    <DataBand Name='DivisaoIV' Width='756.00' Height='48.00'>
      <TextObject Name='txt_vlrBC' Left='0.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_vlrBC]' Font='Arial, 8pt'/>
      <TextObject Name='txt_vlrICMS' Left='252.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_vlrICMS]' Font='Arial, 8pt'/>
      <TextObject Name='txt_BCST' Left='504.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_BCST]' Font='Arial, 8pt'/>
      <TextObject Name='txt_ICMSST' Left='0.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_ICMSST]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrTotalProd' Left='252.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_VlrTotalProd]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrFrete' Left='504.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_VlrFrete]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrSeguro' Left='0.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_VlrSeguro]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrDesconto' Left='252.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_VlrDesconto]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrOutro' Left='504.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_VlrOutro]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrTotalIPI' Left='0.00' Top='36.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_VlrTotalIPI]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrAproxTrib' Left='252.00' Top='36.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_VlrAproxTrib]' Font='Arial, 8pt'/>
    </DataBand>
    <DataBand Name='DivisaoV' Width='756.00' Height='72.00'>
      <TextObject Name='txt_NomeTransp' Left='0.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_NomeTransp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_modFrete' Left='252.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_modFrete]' Font='Arial, 8pt'/>
      <TextObject Name='txt_veicRNTC' Left='504.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_veicRNTC]' Font='Arial, 8pt'/>
      <TextObject Name='txt_veiPlaca' Left='0.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_veiPlaca]' Font='Arial, 8pt'/>
      <TextObject Name='txt_veicUF' Left='252.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_veicUF]' Font='Arial, 8pt'/>
      <TextObject Name='txt_Documento' Left='504.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_Documento]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TranspEnder' Left='0.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_TranspEnder]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TranspMun' Left='252.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_TranspMun]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TranspUF' Left='504.00' Top='24.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_TranspUF]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TranspIE' Left='0.00' Top='36.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_TranspIE]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TranspQtdVol' Left='252.00' Top='36.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_TranspQtdVol]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TranspEsp' Left='504.00' Top='36.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_TranspEsp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TranspMarca' Left='0.00' Top='48.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_TranspMarca]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TranspNumVol' Left='252.00' Top='48.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_TranspNumVol]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TranpPesoBruto' Left='504.00' Top='48.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_TranpPesoBruto]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TranspPesoLiq' Left='0.00' Top='60.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_TranspPesoLiq]' Font='Arial, 8pt'/>
    </DataBand>
    <DataBand Name='DivisaoVI' Width='756.00' Height='36.00'>
      <TableObject Name='Table1' Top='0.00' Width='756.00' Height='36.00'>
        <TableColumn Name='Table1Column1' Width='50.40'/>
        <TableColumn Name='Table1Column2' Width='50.40'/>
        <TableColumn Name='Table1Column3' Width='50.40'/>
        <TableColumn Name='Table1Column4' Width='50.40'/>
        <TableColumn Name='Table1Column5' Width='50.40'/>
        <TableColumn Name='Table1Column6' Width='50.40'/>
        <TableColumn Name='Table1Column7' Width='50.40'/>
        <TableColumn Name='Table1Column8' Width='50.40'/>
        <TableColumn Name='Table1Column9' Width='50.40'/>
        <TableColumn Name='Table1Column10' Width='50.40'/>
        <TableColumn Name='Table1Column11' Width='50.40'/>
        <TableColumn Name='Table1Column12' Width='50.40'/>
        <TableColumn Name='Table1Column13' Width='50.40'/>
        <TableColumn Name='Table1Column14' Width='50.40'/>
        <TableColumn Name='Table1Column15' Width='50.40'/>
        <TableRow Name='Row1' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell11' Text='CodProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell12' Text='DescProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell13' Text='NCM' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell14' Text='CST' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell15' Text='CFOP' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell16' Text='UnidadeProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell17' Text='QtdeProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell18' Text='VlrUnitario' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell19' Text='VlrTotalUnidProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell110' Text='BCICMSProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell111' Text='VlrAproxTribProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell112' Text='vlrICMSProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell113' Text='VlrIPI' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell114' Text='PercICMS' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell115' Text='PercIPI' Font='Arial, 8pt'/>
        </TableRow>
        <TableRow Name='Row2' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell21' Text='[p_CodProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell22' Text='[p_DescProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell23' Text='[p_NCM]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell24' Text='[p_CST]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell25' Text='[p_CFOP]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell26' Text='[p_UnidadeProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell27' Text='[p_QtdeProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell28' Text='[p_VlrUnitario]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell29' Text='[p_VlrTotalUnidProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell210' Text='[p_BCICMSProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell211' Text='[p_VlrAproxTribProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell212' Text='[p_vlrICMSProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell213' Text='[p_VlrIPI]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell214' Text='[p_PercICMS]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell215' Text='[p_PercIPI]' Font='Arial, 8pt'/>
        </TableRow>
        <TableRow Name='Row3' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell31' Text='[p_infAdProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell32' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell33' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell34' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell35' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell36' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell37' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell38' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell39' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell310' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell311' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell312' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell313' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell314' Text='' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell315' Text='' Font='Arial, 8pt'/>
        </TableRow>
      </TableObject>
    </DataBand>
    <DataBand Name='DivisaoVII' Width='756.00' Height='12.00'>
      <TextObject Name='txt_InfComplAdd' Left='0.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_InfComplAdd]' Font='Arial, 8pt'/>
    </DataBand>
    <PageFooterBand Name='PageFooter1' Width='756.00' Height='61.80'>
      <TextObject Name='txt_IM' Left='0.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_IM]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TotalISSQN' Left='252.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_TotalISSQN]' Font='Arial, 8pt'/>
      <TextObject Name='txt_BCISSQN' Left='504.00' Top='0.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_BCISSQN]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrISSQN' Left='0.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_VlrISSQN]' Font='Arial, 8pt'/>
      <TextObject Name='txt_InfCompl' Left='252.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_InfCompl]' Font='Arial, 8pt'/>
      <TextObject Name='txt_MsgImpressao' Left='504.00' Top='12.00' Width='252.00' Height='12.00' CanGrow='true' Text='[p_MsgImpressao]' Font='Arial, 8pt'/>
      <PictureObject Name='imgRodape' Top='24.00' Width='56.7' Height='37.8'/>
      <TextObject Name='lblMsgRodape' Left='0.00' Top='61.80' Width='252.00' Height='0.00' CanGrow='true' Text='' Font='Arial, 8pt'/>
    </PageFooterBand>
  </ReportPage>
</Report>";
            LoadFromString(layout);
            InternalInit();
        }
    }
}
