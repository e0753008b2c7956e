/*
 * Builds the 80 mm CF-e receipt from an embedded XML layout, which the constructor parses with
 * LoadFromString before calling InternalInit. Each text object, table cell and barcode prints one
 * Dictionary parameter through a [p_name] expression, so the receipt is filled by setting those
 * parameters.
 */
namespace FastReport
{
    /// <summary>
    /// Layout of the CF-e (SAT) receipt on an 80 mm roll.
    /// Each band shows the parameters its handler sets in the report class, and the item table has
    /// the rows its ManualBuild prints.
    /// </summary>
    public class DanfeCfe : Report
    {
        public Report Report;
        public FastReport.Engine.ReportEngine Engine;
        public ReportPage Page;
        public PageHeaderBand DivisaoI;
        public DataBand DivisaoIIpartI;
        public DataBand DivisaoIIpartII;
        public DataBand DivisaoIIpartIII;
        public DataBand DivisaoIIpartIV;
        public DataBand DivisaoIIpartV;
        public DataBand DivisaoIII;
        public DataBand DivisaoIVpartI;
        public DataBand DivisaoIVpartII;
        public DataBand DivisaoIVpartIII;
        public DataBand DivisaoIVpartIV;
        public DataBand DivisaoVpartI;
        public DataBand DivisaoVI;
        public DataBand DivisaoVII;
        public DataBand DivisaoVIII;
        public DataBand DivisaoIX;
        public DataBand DivisaoRodapeInf;
        public DataBand DivisaoCodBarras;
        public DataBand DivisaoQRCode;
        public DataBand DivisaoQRCodeMsg;
        public PageFooterBand PageFooter1;
        public PictureObject imgLogo;
        /// <summary>
        /// Eight columns of 33.07 add up to 264.56, which fills the 264.60-wide band, and Row1
        /// grows upward from its 12.00 minimum height.
        /// </summary>
        public FastReport.Table.TableObject Table1;

        public DanfeCfe()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Band width 264.60 is the 70 mm left after two 5 mm margins on 80 mm paper, at 3.78 units
        /// per mm. UnlimitedHeight lets the page run past 200 mm.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = @"<?xml version='1.0' encoding='utf-8'?>
<Report>
  <Dictionary>
    <Parameter Name='p_prodDesc'/>
    <Parameter Name='p_prodDescValue'/>
    <Parameter Name='p_totDescAcrItem'/>
    <Parameter Name='p_subtotDesc'/>
    <Parameter Name='p_subtotValue'/>
    <Parameter Name='p_methodOfPayment'/>
    <Parameter Name='p_footerDateHour'/>
    <Parameter Name='p_MsgQRCode'/>
    <Parameter Name='p_emitCNPJ'/>
    <Parameter Name='p_totBrutoItensValue'/>
    <Parameter Name='p_chaveConsulta'/>
    <Parameter Name='p_prodBrutValue'/>
    <Parameter Name='p_totValue'/>
    <Parameter Name='p_totTribValue'/>
    <Parameter Name='p_entregaDesc'/>
    <Parameter Name='p_numCupDesc'/>
    <Parameter Name='p_idConsumidor'/>
    <Parameter Name='p_NomeConsumidor'/>
    <Parameter Name='p_EmitFantasia'/>
    <Parameter Name='p_EmitNome'/>
    <Parameter Name='p_EmitEndereco'/>
    <Parameter Name='p_EmitIE'/>
    <Parameter Name='p_EmitIM'/>
    <Parameter Name='p_NumItem'/>
    <Parameter Name='p_CodProd'/>
    <Parameter Name='p_DescProd'/>
    <Parameter Name='p_QtdProd'/>
    <Parameter Name='p_UnidProd'/>
    <Parameter Name='p_VlrUnidProd'/>
    <Parameter Name='p_VlrItemProd'/>
    <Parameter Name='p_VlrMP'/>
    <Parameter Name='p_ObsFiscal'/>
    <Parameter Name='p_NomeDest'/>
    <Parameter Name='p_InfoCompl'/>
    <Parameter Name='p_NumSerieSAT'/>
    <Parameter Name='p_Barcode'/>
    <Parameter Name='p_QRCode'/>
    <Parameter Name='p_MsgDestConsumidor'/>
  </Dictionary>
  <ReportPage Name='Page' PaperWidth='80' PaperHeight='200' LeftMargin='5' TopMargin='5' RightMargin='5' BottomMargin='5' UnlimitedHeight='true'>
    <PageHeaderBand Name='DivisaoI' Width='264.60' Height='109.80'>
      <TextObject Name='txt_EmitFantasia' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_EmitFantasia]' Font='Arial, 7pt'/>
      <TextObject Name='txt_EmitNome' Top='12.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_EmitNome]' Font='Arial, 7pt'/>
      <TextObject Name='txt_EmitEndereco' Top='24.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_EmitEndereco]' Font='Arial, 7pt'/>
      <TextObject Name='txt_emitCNPJ' Top='36.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_emitCNPJ]' Font='Arial, 7pt'/>
      <TextObject Name='txt_EmitIE' Top='48.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_EmitIE]' Font='Arial, 7pt'/>
      <TextObject Name='txt_EmitIM' Top='60.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_EmitIM]' Font='Arial, 7pt'/>
      <PictureObject Name='imgLogo' Top='72.00' Width='56.7' Height='37.8'/>
    </PageHeaderBand>
    <DataBand Name='DivisaoIIpartI' Width='264.60' Height='12.00'>
      <TextObject Name='txt_numCupDesc' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_numCupDesc]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIIpartII' Width='264.60' Height='2.00'>
    </DataBand>
    <DataBand Name='DivisaoIIpartIII' Width='264.60' Height='24.00'>
      <TextObject Name='txt_idConsumidor' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_idConsumidor]' Font='Arial, 7pt'/>
      <TextObject Name='txt_NomeConsumidor' Top='12.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_NomeConsumidor]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIIpartIV' Width='264.60' Height='2.00'>
    </DataBand>
    <DataBand Name='DivisaoIIpartV' Width='264.60' Height='12.00'>
      <TableObject Name='Table1' Top='0.00' Width='264.60' Height='12.00'>
        <TableColumn Name='Table1Column1' Width='33.07'/>
        <TableColumn Name='Table1Column2' Width='33.07'/>
        <TableColumn Name='Table1Column3' Width='33.07'/>
        <TableColumn Name='Table1Column4' Width='33.07'/>
        <TableColumn Name='Table1Column5' Width='33.07'/>
        <TableColumn Name='Table1Column6' Width='33.07'/>
        <TableColumn Name='Table1Column7' Width='33.07'/>
        <TableColumn Name='Table1Column8' Width='33.07'/>
        <TableRow Name='Row1' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell11' Text='[p_NumItem]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell12' Text='[p_CodProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell13' Text='[p_DescProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell14' Text='[p_QtdProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell15' Text='[p_UnidProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell16' Text='[p_VlrUnidProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell17' Text='[p_VlrItemProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell18' Text='[p_prodBrutValue]' Font='Arial, 7pt'/>
        </TableRow>
      </TableObject>
    </DataBand>
    <DataBand Name='DivisaoIII' Width='264.60' Height='24.00'>
      <TextObject Name='txt_prodDesc' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_prodDesc]' Font='Arial, 7pt'/>
      <TextObject Name='txt_prodDescValue' Top='12.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_prodDescValue]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIVpartI' Width='264.60' Height='12.00'>
      <TextObject Name='txt_totBrutoItensValue' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_totBrutoItensValue]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIVpartII' Width='264.60' Height='12.00'>
      <TextObject Name='txt_totDescAcrItem' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_totDescAcrItem]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIVpartIII' Width='264.60' Height='24.00'>
      <TextObject Name='txt_subtotDesc' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_subtotDesc]' Font='Arial, 7pt'/>
      <TextObject Name='txt_subtotValue' Top='12.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_subtotValue]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIVpartIV' Width='264.60' Height='12.00'>
      <TextObject Name='txt_totValue' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_totValue]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVpartI' Width='264.60' Height='24.00'>
      <TextObject Name='txt_methodOfPayment' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_methodOfPayment]' Font='Arial, 7pt'/>
      <TextObject Name='txt_VlrMP' Top='12.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_VlrMP]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVI' Width='264.60' Height='12.00'>
      <TextObject Name='txt_ObsFiscal' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_ObsFiscal]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVII' Width='264.60' Height='24.00'>
      <TextObject Name='txt_entregaDesc' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_entregaDesc]' Font='Arial, 7pt'/>
      <TextObject Name='txt_NomeDest' Top='12.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_NomeDest]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVIII' Width='264.60' Height='24.00'>
      <TextObject Name='txt_InfoCompl' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_InfoCompl]' Font='Arial, 7pt'/>
      <TextObject Name='txt_totTribValue' Top='12.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_totTribValue]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIX' Width='264.60' Height='12.00'>
      <TextObject Name='txt_MsgDestConsumidor' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_MsgDestConsumidor]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoRodapeInf' Width='264.60' Height='36.00'>
      <TextObject Name='txt_NumSerieSAT' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_NumSerieSAT]' Font='Arial, 7pt'/>
      <TextObject Name='txt_footerDateHour' Top='12.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_footerDateHour]' Font='Arial, 7pt'/>
      <TextObject Name='txt_chaveConsulta' Top='24.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_chaveConsulta]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoCodBarras' Width='264.60' Height='24.00'>
      <BarcodeObject Name='bc_Barcode' Top='0.00' Width='264.60' Height='24.00' Text='[p_Barcode]' ShowText='true'/>
    </DataBand>
    <DataBand Name='DivisaoQRCode' Width='264.60' Height='24.00'>
      <BarcodeObject Name='bc_QRCode' Top='0.00' Width='264.60' Height='24.00' Text='[p_QRCode]' ShowText='false'/>
    </DataBand>
    <DataBand Name='DivisaoQRCodeMsg' Width='264.60' Height='24.00'>
      <BarcodeObject Name='bc_MsgQRCode' Top='0.00' Width='264.60' Height='24.00' Text='[p_MsgQRCode]' ShowText='false'/>
    </DataBand>
    <PageFooterBand Name='PageFooter1' Width='264.60' Height='2.00'>
    </PageFooterBand>
  </ReportPage>
</Report>";
            LoadFromString(layout);
            InternalInit();
        }
    }
}
