/*
 * Builds the 56 mm CF-e cancellation receipt from an embedded XML layout that LoadFromString
 * parses before InternalInit. Two matching groups follow the header, each with serial, date, key,
 * barcode and QR code: first from the plain parameters, then from their Canc or 2 variants.
 */
namespace FastReport
{
    /// <summary>
    /// Layout of the CF-e (SAT) cancellation receipt on a 56 mm roll.
    /// Each band shows the parameters its handler sets in the report class, and the item table has
    /// the rows its ManualBuild prints.
    /// </summary>
    public class DanfeCfeCanc56Mm : Report
    {
        public Report Report;
        public FastReport.Engine.ReportEngine Engine;
        public ReportPage CFeCanc56mm;
        public PageHeaderBand PageHeader;
        public DataBand DivisaoI;
        public DataBand DivisaoII;
        public DataBand DivisaoIII;
        public DataBand DivisaoIV;
        public DataBand DivisaoCodBarras;
        public DataBand DivisaoV;
        public DataBand DivisaoVI;
        public DataBand DivisaoCodBarrasII;
        public DataBand DivisaoVII;
        public DataBand DivisaoVIII;
        public PageFooterBand PageFooter;
        public PictureObject logoCabecalho;
        /// <summary>
        /// Both labels sit in DivisaoIII below the total, at Top 12.00 and 24.00, and print
        /// p_DocCPF and p_RazaoSocial.
        /// </summary>
        public TextObject lblDocCPF;
        public TextObject lblRazaoSocial;

        public DanfeCfeCanc56Mm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var layout = @"<?xml version='1.0' encoding='utf-8'?>
<Report>
  <Dictionary>
    <Parameter Name='p_xFant'/>
    <Parameter Name='p_xNome'/>
    <Parameter Name='p_EnderEmit'/>
    <Parameter Name='p_InfosEmit'/>
    <Parameter Name='p_nNF'/>
    <Parameter Name='p_DocCPF'/>
    <Parameter Name='p_RazaoSocial'/>
    <Parameter Name='p_TotalNF'/>
    <Parameter Name='p_SerieSAT'/>
    <Parameter Name='p_DtEmi'/>
    <Parameter Name='p_ChaveAutorizacao1'/>
    <Parameter Name='p_ChaveAutorizacao2'/>
    <Parameter Name='p_Barcode'/>
    <Parameter Name='p_QRCode'/>
    <Parameter Name='p_NomeAppMobileUF'/>
    <Parameter Name='p_SerieSATCanc'/>
    <Parameter Name='p_DtEmiCanc'/>
    <Parameter Name='p_ChaveAutorizacaoCanc1'/>
    <Parameter Name='p_ChaveAutorizacaoCanc2'/>
    <Parameter Name='p_Barcode2'/>
    <Parameter Name='p_QRCode2'/>
    <Parameter Name='p_NomeAppMobileUFCanc'/>
    <Parameter Name='p_CupomCancelado'/>
  </Dictionary>
  <ReportPage Name='CFeCanc56mm' PaperWidth='56' PaperHeight='157' LeftMargin='2' TopMargin='2' RightMargin='2' BottomMargin='2' UnlimitedHeight='true'>
    <PageHeaderBand Name='PageHeader' Width='196.56' Height='85.80'>
      <TextObject Name='txt_xFant' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_xFant]' Font='Arial, 7pt'/>
      <TextObject Name='txt_xNome' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_xNome]' Font='Arial, 7pt'/>
      <TextObject Name='txt_EnderEmit' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_EnderEmit]' Font='Arial, 7pt'/>
      <TextObject Name='txt_InfosEmit' Top='36.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_InfosEmit]' Font='Arial, 7pt'/>
      <PictureObject Name='logoCabecalho' Top='48.00' Width='56.7' Height='37.8'/>
    </PageHeaderBand>
    <DataBand Name='DivisaoI' Width='196.56' Height='12.00'>
      <TextObject Name='txt_nNF' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_nNF]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoII' Width='196.56' Height='2.00'>
    </DataBand>
    <DataBand Name='DivisaoIII' Width='196.56' Height='36.00'>
      <TextObject Name='txt_TotalNF' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_TotalNF]' Font='Arial, 7pt'/>
      <TextObject Name='lblDocCPF' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_DocCPF]' Font='Arial, 7pt'/>
      <TextObject Name='lblRazaoSocial' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_RazaoSocial]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIV' Width='196.56' Height='36.00'>
      <TextObject Name='txt_SerieSAT' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_SerieSAT]' Font='Arial, 7pt'/>
      <TextObject Name='txt_DtEmi' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_DtEmi]' Font='Arial, 7pt'/>
      <TextObject Name='txt_ChaveAutorizacao1' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_ChaveAutorizacao1]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoCodBarras' Width='196.56' Height='24.00'>
      <BarcodeObject Name='bc_Barcode' Top='0.00' Width='196.56' Height='24.00' Text='[p_Barcode]' ShowText='true'/>
    </DataBand>
    <DataBand Name='DivisaoV' Width='196.56' Height='36.00'>
      <BarcodeObject Name='bc_QRCode' Top='0.00' Width='196.56' Height='24.00' Text='[p_QRCode]' ShowText='false'/>
      <TextObject Name='txt_NomeAppMobileUF' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_NomeAppMobileUF]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVI' Width='196.56' Height='36.00'>
      <TextObject Name='txt_SerieSATCanc' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_SerieSATCanc]' Font='Arial, 7pt'/>
      <TextObject Name='txt_DtEmiCanc' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_DtEmiCanc]' Font='Arial, 7pt'/>
      <TextObject Name='txt_ChaveAutorizacaoCanc1' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_ChaveAutorizacaoCanc1]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoCodBarrasII' Width='196.56' Height='24.00'>
      <BarcodeObject Name='bc_Barcode2' Top='0.00' Width='196.56' Height='24.00' Text='[p_Barcode2]' ShowText='true'/>
    </DataBand>
    <DataBand Name='DivisaoVII' Width='196.56' Height='36.00'>
      <BarcodeObject Name='bc_QRCode2' Top='0.00' Width='196.56' Height='24.00' Text='[p_QRCode2]' ShowText='false'/>
      <TextObject Name='txt_NomeAppMobileUFCanc' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_NomeAppMobileUFCanc]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVIII' Width='196.56' Height='12.00'>
      <TextObject Name='txt_CupomCancelado' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_CupomCancelado]' Font='Arial, 7pt'/>
    </DataBand>
    <PageFooterBand Name='PageFooter' Width='196.56' Height='2.00'>
    </PageFooterBand>
  </ReportPage>
</Report>";
            LoadFromString(layout);
            InternalInit();
        }
    }
}
