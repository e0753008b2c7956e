/*
 * Loads a 100 × 150 mm label layout with unlimited page height from an embedded XML string when
 * the report is constructed. Each text, table cell and the barcode prints one declared parameter
 * through a bracketed [p_...] expression, and the bands stack in the order they are listed.
 */
namespace FastReport
{
    /// <summary>
    /// Layout of the NF-e DANFE as a label for Santa Catarina.
    /// Each band shows the parameters its handler sets in the report class, and the item table has
    /// the rows its ManualBuild prints.
    /// </summary>
    public class DanfeNfeEtiquetaSc : Report
    {
        public Report Report;
        public FastReport.Engine.ReportEngine Engine;
        public ReportPage NFeEtiqueSC;
        public DataBand ReportTitle;
        public DataBand DivisaoII;
        public DataBand DivisaoIII;
        public DataBand DivisaoIV;
        public DataBand DivisaoV;
        public DataBand DivisaoVI;
        public DataBand DivisaoVII;
        public ChildBand Child;
        public DataBand DivisaoIX;
        public DataBand DivisaoX;
        public DataBand DivisaoXI;
        public DataBand DivisaoXII;
        public DataBand DivisaoXIII;
        public DataBand DivisaoXIV;
        public DataBand DivisaoXV;
        public DataBand DivisaoXVI;
        public TextObject lblInfoTributos;
        public FastReport.Table.TableObject Table1;
        public TextObject lblDescontoTitle;
        public TextObject lblVlrDesconto;

        public DanfeNfeEtiquetaSc()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every band is 355.32 units wide because the 100 mm page minus two 3 mm margins leaves 94
        /// mm, at 3.78 units per mm. Two-field rows split that into 177.66 halves, and the item
        /// table into six 59.22 columns.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = @"<?xml version='1.0' encoding='utf-8'?>
<Report>
  <Dictionary>
    <Parameter Name='p_emitNome'/>
    <Parameter Name='p_emitCNPJ'/>
    <Parameter Name='p_emitIE'/>
    <Parameter Name='p_emitEndereco'/>
    <Parameter Name='p_cProd'/>
    <Parameter Name='p_xProd'/>
    <Parameter Name='p_qTrib'/>
    <Parameter Name='p_uTrib'/>
    <Parameter Name='p_vlrUnit'/>
    <Parameter Name='p_vlrTotal'/>
    <Parameter Name='p_Desconto'/>
    <Parameter Name='p_vlrOutros'/>
    <Parameter Name='p_vlrFrete'/>
    <Parameter Name='p_vNF'/>
    <Parameter Name='p_tPag'/>
    <Parameter Name='p_vPag'/>
    <Parameter Name='p_Troco'/>
    <Parameter Name='p_urlAutorizacao'/>
    <Parameter Name='p_chave'/>
    <Parameter Name='p_infoConsumidor'/>
    <Parameter Name='p_nNF'/>
    <Parameter Name='p_nSerie'/>
    <Parameter Name='p_dhEmi'/>
    <Parameter Name='p_tipoViaDocumento'/>
    <Parameter Name='p_nProtAut'/>
    <Parameter Name='p_dhRecbto'/>
    <Parameter Name='p_tpNF'/>
    <Parameter Name='p_Barcode'/>
    <Parameter Name='p_infoTributos'/>
    <Parameter Name='p_infAdicInfCpl'/>
    <Parameter Name='p_vlrSubtotal'/>
  </Dictionary>
  <ReportPage Name='NFeEtiqueSC' PaperWidth='100' PaperHeight='150' LeftMargin='3' TopMargin='3' RightMargin='3' BottomMargin='3' UnlimitedHeight='true'>
    <DataBand Name='ReportTitle' Width='355.32' Height='24.00'>
      <TextObject Name='txt_emitNome' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_emitNome]' Font='Arial, 7pt'/>
      <TextObject Name='txt_emitCNPJ' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_emitCNPJ]' Font='Arial, 7pt'/>
      <TextObject Name='txt_emitIE' Left='0.00' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_emitIE]' Font='Arial, 7pt'/>
      <TextObject Name='txt_emitEndereco' Left='177.66' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_emitEndereco]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoII' Width='355.32' Height='12.00'>
      <TableObject Name='Table1' Top='0.00' Width='355.32' Height='12.00'>
        <TableColumn Name='Table1Column1' Width='59.22'/>
        <TableColumn Name='Table1Column2' Width='59.22'/>
        <TableColumn Name='Table1Column3' Width='59.22'/>
        <TableColumn Name='Table1Column4' Width='59.22'/>
        <TableColumn Name='Table1Column5' Width='59.22'/>
        <TableColumn Name='Table1Column6' Width='59.22'/>
        <TableRow Name='Row1' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell11' Text='[p_cProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell12' Text='[p_xProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell13' Text='[p_qTrib]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell14' Text='[p_uTrib]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell15' Text='[p_vlrUnit]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell16' Text='[p_vlrTotal]' Font='Arial, 7pt'/>
        </TableRow>
      </TableObject>
    </DataBand>
    <DataBand Name='DivisaoIII' Width='355.32' Height='12.00'>
      <TextObject Name='lblDescontoTitle' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='Desconto R$' Font='Arial, 7pt'/>
      <TextObject Name='lblVlrDesconto' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_Desconto]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIV' Width='355.32' Height='12.00'>
      <TextObject Name='txt_vlrOutros' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_vlrOutros]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoV' Width='355.32' Height='12.00'>
      <TextObject Name='txt_vlrFrete' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_vlrFrete]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVI' Width='355.32' Height='12.00'>
      <TextObject Name='txt_vNF' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_vNF]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVII' Width='355.32' Height='24.00'>
      <TextObject Name='txt_tPag' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_tPag]' Font='Arial, 7pt'/>
      <TextObject Name='txt_vPag' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_vPag]' Font='Arial, 7pt'/>
      <TextObject Name='txt_Troco' Left='0.00' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_Troco]' Font='Arial, 7pt'/>
      <ChildBand Name='Child' Width='355.32' Height='2.00'>
      </ChildBand>
    </DataBand>
    <DataBand Name='DivisaoIX' Width='355.32' Height='12.00'>
      <TextObject Name='txt_urlAutorizacao' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_urlAutorizacao]' Font='Arial, 7pt'/>
      <TextObject Name='txt_chave' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_chave]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoX' Width='355.32' Height='12.00'>
      <TextObject Name='txt_infoConsumidor' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_infoConsumidor]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoXI' Width='355.32' Height='24.00'>
      <TextObject Name='txt_nNF' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_nNF]' Font='Arial, 7pt'/>
      <TextObject Name='txt_nSerie' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_nSerie]' Font='Arial, 7pt'/>
      <TextObject Name='txt_dhEmi' Left='0.00' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_dhEmi]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoXII' Width='355.32' Height='12.00'>
      <TextObject Name='txt_nProtAut' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_nProtAut]' Font='Arial, 7pt'/>
      <TextObject Name='txt_dhRecbto' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_dhRecbto]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoXIII' Width='355.32' Height='12.00'>
      <TextObject Name='txt_tpNF' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_tpNF]' Font='Arial, 7pt'/>
      <TextObject Name='txt_tipoViaDocumento' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_tipoViaDocumento]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoXIV' Width='355.32' Height='24.00'>
      <BarcodeObject Name='bc_Barcode' Top='0.00' Width='355.32' Height='24.00' Text='[p_Barcode]' ShowText='true'/>
    </DataBand>
    <DataBand Name='DivisaoXV' Width='355.32' Height='12.00'>
      <TextObject Name='txt_infAdicInfCpl' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_infAdicInfCpl]' Font='Arial, 7pt'/>
      <TextObject Name='lblInfoTributos' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_infoTributos]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoXVI' Width='355.32' Height='12.00'>
      <TextObject Name='txt_vlrSubtotal' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_vlrSubtotal]' Font='Arial, 7pt'/>
    </DataBand>
  </ReportPage>
</Report>";
            LoadFromString(layout);
            InternalInit();
        }
    }
}
