/*
 * Builds the report from an inline XML layout: the constructor loads it with LoadFromString, then
 * calls InternalInit. The layout declares the p_ parameters and one 100 by 150 page with unlimited
 * height. Its bands hold 7pt text and a barcode that show those parameters, a nine-column item row
 * and a footer.
 */
namespace FastReport
{
    /// <summary>
    /// Layout of the simplified NF-e DANFE.
    /// Each band shows the parameters its handler sets in the report class, and the item table has
    /// the rows its ManualBuild prints.
    /// </summary>
    public class DanfeNfeSimplificada : Report
    {
        public Report Report;
        public FastReport.Engine.ReportEngine Engine;
        public ReportPage NFeSimplificada;
        public DataBand DivisaoI;
        public DataBand DivisaoII;
        public DataBand DivisaoIII;
        public DataBand DivisaoIV;
        public DataBand DivisaoV;
        public DataBand DivisaoVI;
        public DataBand DivisaoVII;
        public DataBand DivisaoIX;
        public DataBand DivisaoX;
        public PageFooterBand PageFooter;
        public FastReport.Table.TableObject Table1;

        public DanfeNfeSimplificada()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var layout = @"<?xml version='1.0' encoding='utf-8'?>
<Report>
  <Dictionary>
    <Parameter Name='p_Barcode'/>
    <Parameter Name='p_Chave'/>
    <Parameter Name='p_TipoEmis'/>
    <Parameter Name='p_NomeEmit'/>
    <Parameter Name='p_EnderecoEmit'/>
    <Parameter Name='p_CidadeUFEmit'/>
    <Parameter Name='p_CNPJIEEmit'/>
    <Parameter Name='p_TipoNF'/>
    <Parameter Name='p_NotaSerie'/>
    <Parameter Name='p_DtEmi'/>
    <Parameter Name='p_NomeDest'/>
    <Parameter Name='p_EnderecoDest'/>
    <Parameter Name='p_CNPJIEDest'/>
    <Parameter Name='p_IndexProd'/>
    <Parameter Name='p_cProd'/>
    <Parameter Name='p_xProd'/>
    <Parameter Name='p_CFOP'/>
    <Parameter Name='p_CST'/>
    <Parameter Name='p_qTrib'/>
    <Parameter Name='p_uTrib'/>
    <Parameter Name='p_vUnit'/>
    <Parameter Name='p_vTotal'/>
    <Parameter Name='p_QtdTotalItens'/>
    <Parameter Name='p_vNF'/>
    <Parameter Name='p_nDup'/>
    <Parameter Name='p_vDup'/>
    <Parameter Name='p_InfoComplementar'/>
    <Parameter Name='p_DtVenc'/>
  </Dictionary>
  <ReportPage Name='NFeSimplificada' PaperWidth='100' PaperHeight='150' LeftMargin='3' TopMargin='3' RightMargin='3' BottomMargin='3' UnlimitedHeight='true'>
    <DataBand Name='DivisaoI' Width='355.32' Height='24.00'>
      <BarcodeObject Name='bc_Barcode' Top='0.00' Width='355.32' Height='24.00' Text='[p_Barcode]' ShowText='true'/>
    </DataBand>
    <DataBand Name='DivisaoII' Width='355.32' Height='12.00'>
      <TextObject Name='txt_Chave' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_Chave]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIII' Width='355.32' Height='12.00'>
      <TextObject Name='txt_TipoEmis' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_TipoEmis]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIV' Width='355.32' Height='24.00'>
      <TextObject Name='txt_NomeEmit' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_NomeEmit]' Font='Arial, 7pt'/>
      <TextObject Name='txt_EnderecoEmit' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_EnderecoEmit]' Font='Arial, 7pt'/>
      <TextObject Name='txt_CidadeUFEmit' Left='0.00' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_CidadeUFEmit]' Font='Arial, 7pt'/>
      <TextObject Name='txt_CNPJIEEmit' Left='177.66' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_CNPJIEEmit]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoV' Width='355.32' Height='24.00'>
      <TextObject Name='txt_TipoNF' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_TipoNF]' Font='Arial, 7pt'/>
      <TextObject Name='txt_NotaSerie' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_NotaSerie]' Font='Arial, 7pt'/>
      <TextObject Name='txt_DtEmi' Left='0.00' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_DtEmi]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVI' Width='355.32' Height='24.00'>
      <TextObject Name='txt_NomeDest' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_NomeDest]' Font='Arial, 7pt'/>
      <TextObject Name='txt_EnderecoDest' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_EnderecoDest]' Font='Arial, 7pt'/>
      <TextObject Name='txt_CNPJIEDest' Left='0.00' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_CNPJIEDest]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVII' Width='355.32' Height='12.00'>
      <TableObject Name='Table1' Top='0.00' Width='355.32' Height='12.00'>
        <TableColumn Name='Table1Column1' Width='39.48'/>
        <TableColumn Name='Table1Column2' Width='39.48'/>
        <TableColumn Name='Table1Column3' Width='39.48'/>
        <TableColumn Name='Table1Column4' Width='39.48'/>
        <TableColumn Name='Table1Column5' Width='39.48'/>
        <TableColumn Name='Table1Column6' Width='39.48'/>
        <TableColumn Name='Table1Column7' Width='39.48'/>
        <TableColumn Name='Table1Column8' Width='39.48'/>
        <TableColumn Name='Table1Column9' Width='39.48'/>
        <TableRow Name='Row1' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell11' Text='[p_IndexProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell12' Text='[p_cProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell13' Text='[p_xProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell14' Text='[p_CFOP]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell15' Text='[p_CST]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell16' Text='[p_qTrib]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell17' Text='[p_uTrib]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell18' Text='[p_vUnit]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell19' Text='[p_vTotal]' Font='Arial, 7pt'/>
        </TableRow>
      </TableObject>
    </DataBand>
    <DataBand Name='DivisaoIX' Width='355.32' Height='12.00'>
      <TextObject Name='txt_QtdTotalItens' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_QtdTotalItens]' Font='Arial, 7pt'/>
      <TextObject Name='txt_vNF' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_vNF]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoX' Width='355.32' Height='24.00'>
      <TextObject Name='txt_nDup' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_nDup]' Font='Arial, 7pt'/>
      <TextObject Name='txt_DtVenc' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_DtVenc]' Font='Arial, 7pt'/>
      <TextObject Name='txt_vDup' Left='0.00' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_vDup]' Font='Arial, 7pt'/>
    </DataBand>
    <PageFooterBand Name='PageFooter' Width='355.32' Height='12.00'>
      <TextObject Name='txt_InfoComplementar' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_InfoComplementar]' Font='Arial, 7pt'/>
    </PageFooterBand>
  </ReportPage>
</Report>";
            LoadFromString(layout);
            InternalInit();
        }
    }
}
