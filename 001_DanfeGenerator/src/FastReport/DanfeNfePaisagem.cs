/*
 * Loads an A4 landscape layout (297 × 210 mm, 5 mm margins) from an embedded XML string when the
 * report is constructed. A page header, one large data band holding the item table, and a footer
 * band each print declared [p_...] parameters.
 */
namespace FastReport
{
    /// <summary>
    /// Layout of the NF-e DANFE on A4 paper, landscape.
    /// Each band shows the parameters its handler sets in the report class, and the item table has
    /// the rows its ManualBuild prints.
    /// </summary>
    public class DanfeNfePaisagem : Report
    {
        public Report Report;
        public FastReport.Engine.ReportEngine Engine;
        public ReportPage NFePaisagem;
        public PageHeaderBand Header;
        public DataBand DivisaoI;
        public DataBand DataFooter1;
        public FastReport.Table.TableObject Table1;
        public TextObject nFat;
        public TextObject vOrig;
        public TextObject vDesc;
        public TextObject vLiq;
        public TextObject CtrDestName;
        public TextObject TxtDestName;
        public TextObject TxtVlrDestName;
        public TextObject CtrVlDoc;
        public TextObject TxtValorNota;
        public TextObject TxtVlrTotalNota;

        public DanfeNfePaisagem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The 287 mm printable width gives 1084.86 units at 3.78 per mm, split into four 271.21
        /// columns or fourteen 77.49 table columns. Table row 1 holds fixed header text, and row 2
        /// holds the parameter values.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = @"<?xml version='1.0' encoding='utf-8'?>
<Report>
  <Dictionary>
    <Parameter Name='p_NomeEmit'/>
    <Parameter Name='p_EnderEmit'/>
    <Parameter Name='p_FoneEmit'/>
    <Parameter Name='p_TipoNF'/>
    <Parameter Name='p_nNF'/>
    <Parameter Name='p_SerieNF'/>
    <Parameter Name='p_Chave'/>
    <Parameter Name='p_Barcode'/>
    <Parameter Name='p_NatOp'/>
    <Parameter Name='p_ProtAut'/>
    <Parameter Name='p_IE'/>
    <Parameter Name='p_IETrib'/>
    <Parameter Name='p_CnpjEmit'/>
    <Parameter Name='p_NomeDest'/>
    <Parameter Name='p_CnpjDest'/>
    <Parameter Name='p_DtEmis'/>
    <Parameter Name='p_EnderDest'/>
    <Parameter Name='p_DtEntrSaid'/>
    <Parameter Name='p_BairroDest'/>
    <Parameter Name='p_CepDest'/>
    <Parameter Name='p_HoraSaida'/>
    <Parameter Name='p_MunicipioDest'/>
    <Parameter Name='p_FoneDest'/>
    <Parameter Name='p_UFDest'/>
    <Parameter Name='p_IEDest'/>
    <Parameter Name='p_NumFatura'/>
    <Parameter Name='p_VlrFatura'/>
    <Parameter Name='p_VlrDesconto'/>
    <Parameter Name='p_VlrLiquido'/>
    <Parameter Name='p_NumDupl'/>
    <Parameter Name='p_DtVencDupl'/>
    <Parameter Name='p_VlrDup'/>
    <Parameter Name='p_NumDupl2'/>
    <Parameter Name='p_DtVencDupl2'/>
    <Parameter Name='p_VlrDupl2'/>
    <Parameter Name='p_NumDupl3'/>
    <Parameter Name='p_DtVencDupl3'/>
    <Parameter Name='p_VlrDupl3'/>
    <Parameter Name='p_NumDupl4'/>
    <Parameter Name='p_DtVencDupl4'/>
    <Parameter Name='p_VlrDupl4'/>
    <Parameter Name='p_BaseICMS'/>
    <Parameter Name='p_VlrICMS'/>
    <Parameter Name='p_IcmsST'/>
    <Parameter Name='p_VlrIcmsSubs'/>
    <Parameter Name='p_VlrTotProdImp'/>
    <Parameter Name='p_VlrFrete'/>
    <Parameter Name='p_VlrSeguro'/>
    <Parameter Name='p_VlrDescImp'/>
    <Parameter Name='p_OutrasDesp'/>
    <Parameter Name='p_VlrTotIPI'/>
    <Parameter Name='p_VlrAproxTrib'/>
    <Parameter Name='p_VlrTotalNota'/>
    <Parameter Name='p_TipoFrete'/>
    <Parameter Name='p_CodAntt'/>
    <Parameter Name='p_PlacaVeic'/>
    <Parameter Name='p_UFTransp'/>
    <Parameter Name='p_CnpjTransp'/>
    <Parameter Name='p_EnderTransp'/>
    <Parameter Name='p_MunTransp'/>
    <Parameter Name='p_UfVeiculo'/>
    <Parameter Name='p_IETransp'/>
    <Parameter Name='p_QtdTransp'/>
    <Parameter Name='p_EspecieTransp'/>
    <Parameter Name='p_MarcaVeic'/>
    <Parameter Name='p_NumVeic'/>
    <Parameter Name='p_PesoBruto'/>
    <Parameter Name='p_PesoLiq'/>
    <Parameter Name='p_CodProd'/>
    <Parameter Name='p_DescProd'/>
    <Parameter Name='p_NcmProd'/>
    <Parameter Name='p_CstProd'/>
    <Parameter Name='p_CfopProd'/>
    <Parameter Name='p_UnProd'/>
    <Parameter Name='p_QtdProd'/>
    <Parameter Name='p_VlrUnitProd'/>
    <Parameter Name='p_VlrTotProd'/>
    <Parameter Name='p_CalcIcmsProd'/>
    <Parameter Name='p_VlrIcmsProd'/>
    <Parameter Name='p_VlrIpiProd'/>
    <Parameter Name='p_AliqIcmsProd'/>
    <Parameter Name='p_AliqIpiProd'/>
    <Parameter Name='p_InscMun'/>
    <Parameter Name='p_VlrTotServ'/>
    <Parameter Name='p_CalcIssqn'/>
    <Parameter Name='p_VlrIssqn'/>
    <Parameter Name='p_InfoCompl'/>
    <Parameter Name='p_ReservFisco'/>
    <Parameter Name='p_NomeTransp'/>
  </Dictionary>
  <ReportPage Name='NFePaisagem' PaperWidth='297' PaperHeight='210' LeftMargin='5' TopMargin='5' RightMargin='5' BottomMargin='5'>
    <PageHeaderBand Name='Header' Width='1084.86' Height='84.00'>
      <TextObject Name='txt_NomeEmit' Left='0.00' Top='0.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_NomeEmit]' Font='Arial, 8pt'/>
      <TextObject Name='txt_EnderEmit' Left='271.21' Top='0.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_EnderEmit]' Font='Arial, 8pt'/>
      <TextObject Name='txt_FoneEmit' Left='542.43' Top='0.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_FoneEmit]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TipoNF' Left='813.64' Top='0.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_TipoNF]' Font='Arial, 8pt'/>
      <TextObject Name='txt_nNF' Left='0.00' Top='12.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_nNF]' Font='Arial, 8pt'/>
      <TextObject Name='txt_SerieNF' Left='271.21' Top='12.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_SerieNF]' Font='Arial, 8pt'/>
      <BarcodeObject Name='bc_Barcode' Top='24.00' Width='1084.86' Height='24.00' Text='[p_Barcode]' ShowText='true'/>
      <TextObject Name='txt_Chave' Left='0.00' Top='48.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_Chave]' Font='Arial, 8pt'/>
      <TextObject Name='txt_NatOp' Left='271.21' Top='48.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_NatOp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_ProtAut' Left='542.43' Top='48.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_ProtAut]' Font='Arial, 8pt'/>
      <TextObject Name='txt_IE' Left='813.64' Top='48.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_IE]' Font='Arial, 8pt'/>
      <TextObject Name='txt_IETrib' Left='0.00' Top='60.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_IETrib]' Font='Arial, 8pt'/>
      <TextObject Name='txt_CnpjEmit' Left='271.21' Top='60.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_CnpjEmit]' Font='Arial, 8pt'/>
      <TextObject Name='CtrDestName' Left='542.43' Top='60.00' Width='271.21' Height='0.00' CanGrow='true' Text='' Font='Arial, 8pt'/>
      <TextObject Name='TxtDestName' Left='813.64' Top='60.00' Width='271.21' Height='12.00' CanGrow='true' Text='DESTINATÁRIO' Font='Arial, 8pt'/>
      <TextObject Name='CtrVlDoc' Left='0.00' Top='72.00' Width='271.21' Height='0.00' CanGrow='true' Text='' Font='Arial, 8pt'/>
      <TextObject Name='TxtValorNota' Left='271.21' Top='72.00' Width='271.21' Height='12.00' CanGrow='true' Text='VALOR TOTAL' Font='Arial, 8pt'/>
    </PageHeaderBand>
    <DataBand Name='DivisaoI' Width='1084.86' Height='204.00'>
      <TextObject Name='txt_NomeDest' Left='0.00' Top='0.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_NomeDest]' Font='Arial, 8pt'/>
      <TextObject Name='txt_CnpjDest' Left='271.21' Top='0.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_CnpjDest]' Font='Arial, 8pt'/>
      <TextObject Name='txt_EnderDest' Left='542.43' Top='0.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_EnderDest]' Font='Arial, 8pt'/>
      <TextObject Name='txt_BairroDest' Left='813.64' Top='0.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_BairroDest]' Font='Arial, 8pt'/>
      <TextObject Name='txt_CepDest' Left='0.00' Top='12.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_CepDest]' Font='Arial, 8pt'/>
      <TextObject Name='txt_MunicipioDest' Left='271.21' Top='12.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_MunicipioDest]' Font='Arial, 8pt'/>
      <TextObject Name='txt_FoneDest' Left='542.43' Top='12.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_FoneDest]' Font='Arial, 8pt'/>
      <TextObject Name='txt_UFDest' Left='813.64' Top='12.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_UFDest]' Font='Arial, 8pt'/>
      <TextObject Name='txt_IEDest' Left='0.00' Top='24.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_IEDest]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DtEmis' Left='271.21' Top='24.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_DtEmis]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DtEntrSaid' Left='542.43' Top='24.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_DtEntrSaid]' Font='Arial, 8pt'/>
      <TextObject Name='txt_HoraSaida' Left='813.64' Top='24.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_HoraSaida]' Font='Arial, 8pt'/>
      <TextObject Name='txt_NomeTransp' Left='0.00' Top='36.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_NomeTransp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_TipoFrete' Left='271.21' Top='36.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_TipoFrete]' Font='Arial, 8pt'/>
      <TextObject Name='txt_PlacaVeic' Left='542.43' Top='36.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_PlacaVeic]' Font='Arial, 8pt'/>
      <TextObject Name='txt_UfVeiculo' Left='813.64' Top='36.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_UfVeiculo]' Font='Arial, 8pt'/>
      <TextObject Name='txt_CodAntt' Left='0.00' Top='48.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_CodAntt]' Font='Arial, 8pt'/>
      <TextObject Name='txt_EnderTransp' Left='271.21' Top='48.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_EnderTransp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_MunTransp' Left='542.43' Top='48.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_MunTransp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_UFTransp' Left='813.64' Top='48.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_UFTransp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_IETransp' Left='0.00' Top='60.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_IETransp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_CnpjTransp' Left='271.21' Top='60.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_CnpjTransp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_QtdTransp' Left='542.43' Top='60.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_QtdTransp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_EspecieTransp' Left='813.64' Top='60.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_EspecieTransp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_MarcaVeic' Left='0.00' Top='72.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_MarcaVeic]' Font='Arial, 8pt'/>
      <TextObject Name='txt_PesoBruto' Left='271.21' Top='72.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_PesoBruto]' Font='Arial, 8pt'/>
      <TextObject Name='txt_PesoLiq' Left='542.43' Top='72.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_PesoLiq]' Font='Arial, 8pt'/>
      <TextObject Name='txt_NumVeic' Left='813.64' Top='72.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_NumVeic]' Font='Arial, 8pt'/>
      <TextObject Name='txt_BaseICMS' Left='0.00' Top='84.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_BaseICMS]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrICMS' Left='271.21' Top='84.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrICMS]' Font='Arial, 8pt'/>
      <TextObject Name='txt_IcmsST' Left='542.43' Top='84.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_IcmsST]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrIcmsSubs' Left='813.64' Top='84.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrIcmsSubs]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrTotProdImp' Left='0.00' Top='96.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrTotProdImp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrFrete' Left='271.21' Top='96.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrFrete]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrSeguro' Left='542.43' Top='96.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrSeguro]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrDescImp' Left='813.64' Top='96.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrDescImp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_OutrasDesp' Left='0.00' Top='108.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_OutrasDesp]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrTotIPI' Left='271.21' Top='108.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrTotIPI]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrAproxTrib' Left='542.43' Top='108.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrAproxTrib]' Font='Arial, 8pt'/>
      <TextObject Name='txt_NumFatura' Left='813.64' Top='108.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_NumFatura]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrFatura' Left='0.00' Top='120.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrFatura]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrDesconto' Left='271.21' Top='120.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrDesconto]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrLiquido' Left='542.43' Top='120.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrLiquido]' Font='Arial, 8pt'/>
      <TextObject Name='txt_NumDupl' Left='813.64' Top='120.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_NumDupl]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DtVencDupl' Left='0.00' Top='132.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_DtVencDupl]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrDup' Left='271.21' Top='132.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrDup]' Font='Arial, 8pt'/>
      <TextObject Name='txt_NumDupl2' Left='542.43' Top='132.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_NumDupl2]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DtVencDupl2' Left='813.64' Top='132.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_DtVencDupl2]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrDupl2' Left='0.00' Top='144.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrDupl2]' Font='Arial, 8pt'/>
      <TextObject Name='txt_NumDupl3' Left='271.21' Top='144.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_NumDupl3]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DtVencDupl3' Left='542.43' Top='144.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_DtVencDupl3]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrDupl3' Left='813.64' Top='144.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrDupl3]' Font='Arial, 8pt'/>
      <TextObject Name='txt_NumDupl4' Left='0.00' Top='156.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_NumDupl4]' Font='Arial, 8pt'/>
      <TextObject Name='txt_DtVencDupl4' Left='271.21' Top='156.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_DtVencDupl4]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrDupl4' Left='542.43' Top='156.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrDupl4]' Font='Arial, 8pt'/>
      <TableObject Name='Table1' Top='168.00' Width='1084.86' Height='24.00'>
        <TableColumn Name='Table1Column1' Width='77.49'/>
        <TableColumn Name='Table1Column2' Width='77.49'/>
        <TableColumn Name='Table1Column3' Width='77.49'/>
        <TableColumn Name='Table1Column4' Width='77.49'/>
        <TableColumn Name='Table1Column5' Width='77.49'/>
        <TableColumn Name='Table1Column6' Width='77.49'/>
        <TableColumn Name='Table1Column7' Width='77.49'/>
        <TableColumn Name='Table1Column8' Width='77.49'/>
        <TableColumn Name='Table1Column9' Width='77.49'/>
        <TableColumn Name='Table1Column10' Width='77.49'/>
        <TableColumn Name='Table1Column11' Width='77.49'/>
        <TableColumn Name='Table1Column12' Width='77.49'/>
        <TableColumn Name='Table1Column13' Width='77.49'/>
        <TableColumn Name='Table1Column14' Width='77.49'/>
        <TableRow Name='Row1' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell11' Text='CodProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell12' Text='DescProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell13' Text='NcmProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell14' Text='CstProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell15' Text='CfopProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell16' Text='UnProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell17' Text='QtdProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell18' Text='VlrUnitProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell19' Text='VlrTotProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell110' Text='CalcIcmsProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell111' Text='VlrIcmsProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell112' Text='VlrIpiProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell113' Text='AliqIcmsProd' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell114' Text='AliqIpiProd' Font='Arial, 8pt'/>
        </TableRow>
        <TableRow Name='Row2' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell21' Text='[p_CodProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell22' Text='[p_DescProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell23' Text='[p_NcmProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell24' Text='[p_CstProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell25' Text='[p_CfopProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell26' Text='[p_UnProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell27' Text='[p_QtdProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell28' Text='[p_VlrUnitProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell29' Text='[p_VlrTotProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell210' Text='[p_CalcIcmsProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell211' Text='[p_VlrIcmsProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell212' Text='[p_VlrIpiProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell213' Text='[p_AliqIcmsProd]' Font='Arial, 8pt'/>
          <TableCell Name='Table1Cell214' Text='[p_AliqIpiProd]' Font='Arial, 8pt'/>
        </TableRow>
      </TableObject>
      <TextObject Name='nFat' Left='0.00' Top='192.00' Width='271.21' Height='0.00' CanGrow='true' Text='' Font='Arial, 8pt'/>
      <TextObject Name='vOrig' Left='271.21' Top='192.00' Width='271.21' Height='0.00' CanGrow='true' Text='' Font='Arial, 8pt'/>
      <TextObject Name='vDesc' Left='542.43' Top='192.00' Width='271.21' Height='0.00' CanGrow='true' Text='' Font='Arial, 8pt'/>
      <TextObject Name='vLiq' Left='813.64' Top='192.00' Width='271.21' Height='0.00' CanGrow='true' Text='' Font='Arial, 8pt'/>
      <TextObject Name='TxtVlrDestName' Left='0.00' Top='192.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_NomeDest]' Font='Arial, 8pt'/>
      <TextObject Name='TxtVlrTotalNota' Left='271.21' Top='192.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrTotalNota]' Font='Arial, 8pt'/>
    </DataBand>
    <DataBand Name='DataFooter1' Width='1084.86' Height='24.00'>
      <TextObject Name='txt_ReservFisco' Left='0.00' Top='0.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_ReservFisco]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrTotServ' Left='271.21' Top='0.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrTotServ]' Font='Arial, 8pt'/>
      <TextObject Name='txt_CalcIssqn' Left='542.43' Top='0.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_CalcIssqn]' Font='Arial, 8pt'/>
      <TextObject Name='txt_VlrIssqn' Left='813.64' Top='0.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_VlrIssqn]' Font='Arial, 8pt'/>
      <TextObject Name='txt_InscMun' Left='0.00' Top='12.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_InscMun]' Font='Arial, 8pt'/>
      <TextObject Name='txt_InfoCompl' Left='271.21' Top='12.00' Width='271.21' Height='12.00' CanGrow='true' Text='[p_InfoCompl]' Font='Arial, 8pt'/>
    </DataBand>
  </ReportPage>
</Report>";
            LoadFromString(layout);
            InternalInit();
        }
    }
}
