/*
 * Builds the 80 mm CF-e cancellation receipt from an embedded XML layout that LoadFromString
 * parses before InternalInit. It first prints the key, barcode and QR code from the parameters
 * suffixed Aut, then the same set from the parameters suffixed Canc.
 */
namespace FastReport
{
    /// <summary>
    /// Layout of the CF-e (SAT) cancellation receipt on an 80 mm roll.
    /// Each band shows the parameters its handler sets in the report class, and the item table has
    /// the rows its ManualBuild prints.
    /// </summary>
    public class DanfeCfeCanc : Report
    {
        public Report Report;
        public FastReport.Engine.ReportEngine Engine;
        public ReportPage Page;
        public PageHeaderBand DivisaoI;
        public DataBand DivisaoIIpartI;
        public DataBand DivisaoIIpartIII;
        public DataBand DivisaoIII;
        public DataBand DivisaoIV;
        public DataBand DivisaoV;
        public DataBand DivisaoRodapeInf;
        public DataBand DivisaoCodBarras;
        public DataBand DivisaoQRCode;
        public DataBand DivisaoQRCodeMsg;
        public PageFooterBand PageFooter1;
        /// <summary>
        /// Sits at Top 132.00 below eleven 12-unit text rows, so the header height is 132.00 + 37.8
        /// = 169.80.
        /// </summary>
        public PictureObject logoCabecalho;

        public DanfeCfeCanc()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var layout = @"<?xml version='1.0' encoding='utf-8'?>
<Report>
  <Dictionary>
    <Parameter Name='p_footerDateHour'/>
    <Parameter Name='p_barCodeAut'/>
    <Parameter Name='p_MsgQRCode'/>
    <Parameter Name='p_emitCNPJ'/>
    <Parameter Name='p_chaveConsultaAut'/>
    <Parameter Name='p_totValue'/>
    <Parameter Name='p_numCupDesc'/>
    <Parameter Name='p_DateHourCanc'/>
    <Parameter Name='p_barCodeCanc'/>
    <Parameter Name='p_chaveConsultaCanc'/>
    <Parameter Name='p_QRCodeAut'/>
    <Parameter Name='p_QRCodeCanc'/>
    <Parameter Name='p_idConsumidor'/>
    <Parameter Name='p_emitxFant'/>
    <Parameter Name='p_emitxNome'/>
    <Parameter Name='p_enderEmitxLgr'/>
    <Parameter Name='p_enderEmitnro'/>
    <Parameter Name='p_enderEmitxCpl'/>
    <Parameter Name='p_enderEmitxBairro'/>
    <Parameter Name='p_enderEmitxMun'/>
    <Parameter Name='p_enderEmitCEP'/>
    <Parameter Name='p_emitIE'/>
    <Parameter Name='p_emitIM'/>
    <Parameter Name='p_destxNome'/>
    <Parameter Name='p_ideNserieSAT'/>
  </Dictionary>
  <ReportPage Name='Page' PaperWidth='80' PaperHeight='200' LeftMargin='5' TopMargin='5' RightMargin='5' BottomMargin='5' UnlimitedHeight='true'>
    <PageHeaderBand Name='DivisaoI' Width='264.60' Height='169.80'>
      <TextObject Name='txt_emitCNPJ' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_emitCNPJ]' Font='Arial, 7pt'/>
      <TextObject Name='txt_emitxFant' Top='12.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_emitxFant]' Font='Arial, 7pt'/>
      <TextObject Name='txt_emitxNome' Top='24.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_emitxNome]' Font='Arial, 7pt'/>
      <TextObject Name='txt_emitIE' Top='36.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_emitIE]' Font='Arial, 7pt'/>
      <TextObject Name='txt_emitIM' Top='48.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_emitIM]' Font='Arial, 7pt'/>
      <TextObject Name='txt_enderEmitxLgr' Top='60.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_enderEmitxLgr]' Font='Arial, 7pt'/>
      <TextObject Name='txt_enderEmitnro' Top='72.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_enderEmitnro]' Font='Arial, 7pt'/>
      <TextObject Name='txt_enderEmitxCpl' Top='84.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_enderEmitxCpl]' Font='Arial, 7pt'/>
      <TextObject Name='txt_enderEmitxBairro' Top='96.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_enderEmitxBairro]' Font='Arial, 7pt'/>
      <TextObject Name='txt_enderEmitxMun' Top='108.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_enderEmitxMun]' Font='Arial, 7pt'/>
      <TextObject Name='txt_enderEmitCEP' Top='120.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_enderEmitCEP]' Font='Arial, 7pt'/>
      <PictureObject Name='logoCabecalho' Top='132.00' Width='56.7' Height='37.8'/>
    </PageHeaderBand>
    <DataBand Name='DivisaoIIpartI' Width='264.60' Height='12.00'>
      <TextObject Name='txt_numCupDesc' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_numCupDesc]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIIpartIII' Width='264.60' Height='36.00'>
      <TextObject Name='txt_idConsumidor' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_idConsumidor]' Font='Arial, 7pt'/>
      <TextObject Name='txt_destxNome' Top='12.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_destxNome]' Font='Arial, 7pt'/>
      <TextObject Name='txt_totValue' Top='24.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_totValue]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIII' Width='264.60' Height='36.00'>
      <TextObject Name='txt_ideNserieSAT' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_ideNserieSAT]' Font='Arial, 7pt'/>
      <TextObject Name='txt_footerDateHour' Top='12.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_footerDateHour]' Font='Arial, 7pt'/>
      <TextObject Name='txt_chaveConsultaAut' Top='24.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_chaveConsultaAut]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIV' Width='264.60' Height='24.00'>
      <BarcodeObject Name='bc_barCodeAut' Top='0.00' Width='264.60' Height='24.00' Text='[p_barCodeAut]' ShowText='true'/>
    </DataBand>
    <DataBand Name='DivisaoV' Width='264.60' Height='24.00'>
      <BarcodeObject Name='bc_QRCodeAut' Top='0.00' Width='264.60' Height='24.00' Text='[p_QRCodeAut]' ShowText='false'/>
    </DataBand>
    <DataBand Name='DivisaoRodapeInf' Width='264.60' Height='24.00'>
      <TextObject Name='txt_DateHourCanc' Top='0.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_DateHourCanc]' Font='Arial, 7pt'/>
      <TextObject Name='txt_chaveConsultaCanc' Top='12.00' Width='264.60' Height='12.00' CanGrow='true' Text='[p_chaveConsultaCanc]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoCodBarras' Width='264.60' Height='24.00'>
      <BarcodeObject Name='bc_barCodeCanc' Top='0.00' Width='264.60' Height='24.00' Text='[p_barCodeCanc]' ShowText='true'/>
    </DataBand>
    <DataBand Name='DivisaoQRCode' Width='264.60' Height='24.00'>
      <BarcodeObject Name='bc_QRCodeCanc' Top='0.00' Width='264.60' Height='24.00' Text='[p_QRCodeCanc]' ShowText='false'/>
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
