/*
 * Builds the 56 mm CF-e receipt from an embedded XML layout that LoadFromString parses before
 * InternalInit runs. Text objects, table cells and barcodes each print a Dictionary parameter
 * through [p_name], and the empty 2.00-high bands only add spacing.
 */
namespace FastReport
{
    /// <summary>
    /// Layout of the CF-e (SAT) receipt on a 56 mm roll.
    /// Each band shows the parameters its handler sets in the report class, and the item table has
    /// the rows its ManualBuild prints.
    /// </summary>
    public class DanfeCfe56Mm : Report
    {
        public Report Report;
        public FastReport.Engine.ReportEngine Engine;
        public ReportPage CFe56mm;
        public PageHeaderBand PageHeader;
        public DataBand DivisaoI;
        public DataBand DivisaoII;
        public DataBand DivisaoIII;
        public DataBand DivisaoIV;
        public DataBand DivisaoV;
        public DataBand DivisaoVI;
        public DataBand DivisaoVII;
        public DataBand DivisaoVIII;
        public DataBand DivisaoIX;
        public DataBand DivisaoX;
        public DataBand DivisaoXI;
        public DataBand DivisaoXII;
        public DataBand DivisaoXIII;
        public DataBand DivisaoCodBarras;
        public DataBand DivisaoXIV;
        public DataBand DivisaoXV;
        public PageFooterBand PageFooter1;
        public PictureObject logoCabecalho;
        /// <summary>
        /// Ten columns of 19.66 add up to 196.6 across the band, and Row2 holds only empty cells
        /// under Row1's parameter cells.
        /// </summary>
        public FastReport.Table.TableObject Table1;
        public TextObject lblDescSubtot;
        public TextObject lblVlrSubtot;

        public DanfeCfe56Mm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Width 196.56 is 52 mm (56 mm paper minus two 2 mm margins) times 3.78 units per mm.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = @"<?xml version='1.0' encoding='utf-8'?>
<Report>
  <Dictionary>
    <Parameter Name='p_xFant'/>
    <Parameter Name='p_xNome'/>
    <Parameter Name='p_Endereco'/>
    <Parameter Name='p_InfosEmit'/>
    <Parameter Name='p_NumNF'/>
    <Parameter Name='p_CPFConsumidor'/>
    <Parameter Name='p_NomeConsumidor'/>
    <Parameter Name='p_TotalResumido'/>
    <Parameter Name='p_NumItem'/>
    <Parameter Name='p_cProd'/>
    <Parameter Name='p_qTrib'/>
    <Parameter Name='p_uTrib'/>
    <Parameter Name='p_vUnit'/>
    <Parameter Name='p_vTotTrib'/>
    <Parameter Name='p_vTotal'/>
    <Parameter Name='p_Descricao'/>
    <Parameter Name='p_vValor'/>
    <Parameter Name='p_xProd'/>
    <Parameter Name='p_vTotBrutItens'/>
    <Parameter Name='p_TotDescAcrItem'/>
    <Parameter Name='p_DescSubtot'/>
    <Parameter Name='p_VlrSubtot'/>
    <Parameter Name='p_VlrNF'/>
    <Parameter Name='p_tPag'/>
    <Parameter Name='p_vPag'/>
    <Parameter Name='p_ObsFiscal'/>
    <Parameter Name='p_EnderecoEntrega'/>
    <Parameter Name='p_Destinatario'/>
    <Parameter Name='p_InfoComplementar'/>
    <Parameter Name='p_NumSerieSAT'/>
    <Parameter Name='p_DateHourEmit'/>
    <Parameter Name='p_Chave'/>
    <Parameter Name='p_Barcode'/>
    <Parameter Name='p_QRCode'/>
    <Parameter Name='p_NomeAppMobileUF'/>
    <Parameter Name='p_TotTrib'/>
    <Parameter Name='p_MsgDestConsumidor'/>
  </Dictionary>
  <ReportPage Name='CFe56mm' PaperWidth='56' PaperHeight='157' LeftMargin='2' TopMargin='2' RightMargin='2' BottomMargin='2' UnlimitedHeight='true'>
    <PageHeaderBand Name='PageHeader' Width='196.56' Height='85.80'>
      <TextObject Name='txt_xFant' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_xFant]' Font='Arial, 7pt'/>
      <TextObject Name='txt_xNome' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_xNome]' Font='Arial, 7pt'/>
      <TextObject Name='txt_Endereco' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_Endereco]' Font='Arial, 7pt'/>
      <TextObject Name='txt_InfosEmit' Top='36.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_InfosEmit]' Font='Arial, 7pt'/>
      <PictureObject Name='logoCabecalho' Top='48.00' Width='56.7' Height='37.8'/>
    </PageHeaderBand>
    <DataBand Name='DivisaoI' Width='196.56' Height='12.00'>
      <TextObject Name='txt_NumNF' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_NumNF]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoII' Width='196.56' Height='2.00'>
    </DataBand>
    <DataBand Name='DivisaoIII' Width='196.56' Height='24.00'>
      <TextObject Name='txt_CPFConsumidor' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_CPFConsumidor]' Font='Arial, 7pt'/>
      <TextObject Name='txt_NomeConsumidor' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_NomeConsumidor]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIV' Width='196.56' Height='12.00'>
      <TextObject Name='txt_TotalResumido' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_TotalResumido]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoV' Width='196.56' Height='12.00'>
      <TextObject Name='txt_ObsFiscal' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_ObsFiscal]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVI' Width='196.56' Height='24.00'>
      <TableObject Name='Table1' Top='0.00' Width='196.56' Height='24.00'>
        <TableColumn Name='Table1Column1' Width='19.66'/>
        <TableColumn Name='Table1Column2' Width='19.66'/>
        <TableColumn Name='Table1Column3' Width='19.66'/>
        <TableColumn Name='Table1Column4' Width='19.66'/>
        <TableColumn Name='Table1Column5' Width='19.66'/>
        <TableColumn Name='Table1Column6' Width='19.66'/>
        <TableColumn Name='Table1Column7' Width='19.66'/>
        <TableColumn Name='Table1Column8' Width='19.66'/>
        <TableColumn Name='Table1Column9' Width='19.66'/>
        <TableColumn Name='Table1Column10' Width='19.66'/>
        <TableRow Name='Row1' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell11' Text='[p_NumItem]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell12' Text='[p_cProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell13' Text='[p_xProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell14' Text='[p_qTrib]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell15' Text='[p_uTrib]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell16' Text='[p_vUnit]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell17' Text='[p_vTotTrib]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell18' Text='[p_vTotal]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell19' Text='[p_Descricao]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell110' Text='[p_vValor]' Font='Arial, 7pt'/>
        </TableRow>
        <TableRow Name='Row2' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell21' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell22' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell23' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell24' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell25' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell26' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell27' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell28' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell29' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell210' Text='' Font='Arial, 7pt'/>
        </TableRow>
      </TableObject>
    </DataBand>
    <DataBand Name='DivisaoVII' Width='196.56' Height='48.00'>
      <TextObject Name='txt_vTotBrutItens' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_vTotBrutItens]' Font='Arial, 7pt'/>
      <TextObject Name='txt_TotDescAcrItem' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_TotDescAcrItem]' Font='Arial, 7pt'/>
      <TextObject Name='lblDescSubtot' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_DescSubtot]' Font='Arial, 7pt'/>
      <TextObject Name='lblVlrSubtot' Top='36.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_VlrSubtot]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVIII' Width='196.56' Height='36.00'>
      <TextObject Name='txt_VlrNF' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_VlrNF]' Font='Arial, 7pt'/>
      <TextObject Name='txt_tPag' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_tPag]' Font='Arial, 7pt'/>
      <TextObject Name='txt_vPag' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_vPag]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIX' Width='196.56' Height='12.00'>
      <TextObject Name='txt_MsgDestConsumidor' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_MsgDestConsumidor]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoX' Width='196.56' Height='2.00'>
    </DataBand>
    <DataBand Name='DivisaoXI' Width='196.56' Height='24.00'>
      <TextObject Name='txt_EnderecoEntrega' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_EnderecoEntrega]' Font='Arial, 7pt'/>
      <TextObject Name='txt_Destinatario' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_Destinatario]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoXII' Width='196.56' Height='24.00'>
      <TextObject Name='txt_InfoComplementar' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_InfoComplementar]' Font='Arial, 7pt'/>
      <TextObject Name='txt_TotTrib' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_TotTrib]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoXIII' Width='196.56' Height='36.00'>
      <TextObject Name='txt_NumSerieSAT' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_NumSerieSAT]' Font='Arial, 7pt'/>
      <TextObject Name='txt_DateHourEmit' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_DateHourEmit]' Font='Arial, 7pt'/>
      <TextObject Name='txt_Chave' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_Chave]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoCodBarras' Width='196.56' Height='24.00'>
      <BarcodeObject Name='bc_Barcode' Top='0.00' Width='196.56' Height='24.00' Text='[p_Barcode]' ShowText='true'/>
    </DataBand>
    <DataBand Name='DivisaoXIV' Width='196.56' Height='24.00'>
      <BarcodeObject Name='bc_QRCode' Top='0.00' Width='196.56' Height='24.00' Text='[p_QRCode]' ShowText='false'/>
    </DataBand>
    <DataBand Name='DivisaoXV' Width='196.56' Height='12.00'>
      <TextObject Name='txt_NomeAppMobileUF' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_NomeAppMobileUF]' Font='Arial, 7pt'/>
    </DataBand>
    <PageFooterBand Name='PageFooter1' Width='196.56' Height='2.00'>
    </PageFooterBand>
  </ReportPage>
</Report>";
            LoadFromString(layout);
            InternalInit();
        }
    }
}
