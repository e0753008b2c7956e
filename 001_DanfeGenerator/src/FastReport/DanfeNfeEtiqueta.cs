/*
 * Builds the 100 x 150 mm label DANFE from a fixed XML layout, using the same
 * LoadFromString-then-InternalInit order. The label has five data bands, no header or footer, and
 * its own p_ parameter names.
 */
namespace FastReport
{
    /// <summary>
    /// Layout of the NF-e DANFE as a 100 x 150 mm label.
    /// Each band shows the parameters its handler sets in the report class, and the item table has
    /// the rows its ManualBuild prints.
    /// </summary>
    public class DanfeNfeEtiqueta : Report
    {
        public Report Report;
        public FastReport.Engine.ReportEngine Engine;
        public ReportPage NFeEtiqueta;
        public DataBand DivisaoI;
        public DataBand DivisaoII;
        public DataBand DivisaoIII;
        public DataBand DivisaoIV;
        public DataBand DivisaoV;
        public TextObject lblIEDest;
        public TextObject lblIEDestTitle;
        public TextObject lblVlrNFTitle;
        public TextObject lblVlrTotNF;

        public DanfeNfeEtiqueta()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With 3 mm margins the printable width is 94 mm, which times 3.78 gives 355.32, split
        /// into two 177.66 columns.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = @"<?xml version='1.0' encoding='utf-8'?>
<Report>
  <Dictionary>
    <Parameter Name='p_TipoNF'/>
    <Parameter Name='p_NumNota'/>
    <Parameter Name='p_Serie'/>
    <Parameter Name='p_VlrTotalNota'/>
    <Parameter Name='p_NatOp'/>
    <Parameter Name='p_DataEmissao'/>
    <Parameter Name='p_Barcode'/>
    <Parameter Name='p_ChaveAcesso'/>
    <Parameter Name='p_ProtAut'/>
    <Parameter Name='p_NomeEmit'/>
    <Parameter Name='p_CnpjEmit'/>
    <Parameter Name='p_IEEmit'/>
    <Parameter Name='p_EnderEmit'/>
    <Parameter Name='p_BairroEmit'/>
    <Parameter Name='p_CepEmit'/>
    <Parameter Name='p_UFEmit'/>
    <Parameter Name='p_CidadeEmit'/>
    <Parameter Name='p_NomeDest'/>
    <Parameter Name='p_CnpjDest'/>
    <Parameter Name='p_CidadeDest'/>
    <Parameter Name='p_EnderDest'/>
    <Parameter Name='p_BairroDest'/>
    <Parameter Name='p_CepDest'/>
    <Parameter Name='p_IEDest'/>
    <Parameter Name='p_UFDest'/>
    <Parameter Name='p_TipoFrete'/>
    <Parameter Name='p_QntVol'/>
    <Parameter Name='p_Especie'/>
    <Parameter Name='p_PesoBruto'/>
    <Parameter Name='p_PesoLiq'/>
    <Parameter Name='p_InfoCompl'/>
  </Dictionary>
  <ReportPage Name='NFeEtiqueta' PaperWidth='100' PaperHeight='150' LeftMargin='3' TopMargin='3' RightMargin='3' BottomMargin='3'>
    <DataBand Name='DivisaoI' Width='355.32' Height='84.00'>
      <TextObject Name='txt_TipoNF' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_TipoNF]' Font='Arial, 7pt'/>
      <TextObject Name='txt_NumNota' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_NumNota]' Font='Arial, 7pt'/>
      <TextObject Name='txt_Serie' Left='0.00' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_Serie]' Font='Arial, 7pt'/>
      <TextObject Name='txt_NatOp' Left='177.66' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_NatOp]' Font='Arial, 7pt'/>
      <TextObject Name='txt_DataEmissao' Left='0.00' Top='24.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_DataEmissao]' Font='Arial, 7pt'/>
      <BarcodeObject Name='bc_Barcode' Top='36.00' Width='355.32' Height='24.00' Text='[p_Barcode]' ShowText='true'/>
      <TextObject Name='txt_ChaveAcesso' Left='0.00' Top='60.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_ChaveAcesso]' Font='Arial, 7pt'/>
      <TextObject Name='txt_ProtAut' Left='177.66' Top='60.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_ProtAut]' Font='Arial, 7pt'/>
      <TextObject Name='lblVlrNFTitle' Left='0.00' Top='72.00' Width='177.66' Height='12.00' CanGrow='true' Text='VALOR TOTAL DA NOTA' Font='Arial, 7pt'/>
      <TextObject Name='lblVlrTotNF' Left='177.66' Top='72.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_VlrTotalNota]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoII' Width='355.32' Height='48.00'>
      <TextObject Name='txt_NomeEmit' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_NomeEmit]' Font='Arial, 7pt'/>
      <TextObject Name='txt_CnpjEmit' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_CnpjEmit]' Font='Arial, 7pt'/>
      <TextObject Name='txt_IEEmit' Left='0.00' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_IEEmit]' Font='Arial, 7pt'/>
      <TextObject Name='txt_EnderEmit' Left='177.66' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_EnderEmit]' Font='Arial, 7pt'/>
      <TextObject Name='txt_BairroEmit' Left='0.00' Top='24.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_BairroEmit]' Font='Arial, 7pt'/>
      <TextObject Name='txt_CepEmit' Left='177.66' Top='24.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_CepEmit]' Font='Arial, 7pt'/>
      <TextObject Name='txt_UFEmit' Left='0.00' Top='36.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_UFEmit]' Font='Arial, 7pt'/>
      <TextObject Name='txt_CidadeEmit' Left='177.66' Top='36.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_CidadeEmit]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIII' Width='355.32' Height='60.00'>
      <TextObject Name='txt_NomeDest' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_NomeDest]' Font='Arial, 7pt'/>
      <TextObject Name='txt_CnpjDest' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_CnpjDest]' Font='Arial, 7pt'/>
      <TextObject Name='txt_EnderDest' Left='0.00' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_EnderDest]' Font='Arial, 7pt'/>
      <TextObject Name='txt_BairroDest' Left='177.66' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_BairroDest]' Font='Arial, 7pt'/>
      <TextObject Name='txt_CepDest' Left='0.00' Top='24.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_CepDest]' Font='Arial, 7pt'/>
      <TextObject Name='txt_UFDest' Left='177.66' Top='24.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_UFDest]' Font='Arial, 7pt'/>
      <TextObject Name='txt_CidadeDest' Left='0.00' Top='36.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_CidadeDest]' Font='Arial, 7pt'/>
      <TextObject Name='lblIEDest' Left='177.66' Top='36.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_IEDest]' Font='Arial, 7pt'/>
      <TextObject Name='lblIEDestTitle' Left='0.00' Top='48.00' Width='177.66' Height='12.00' CanGrow='true' Text='IE' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIV' Width='355.32' Height='36.00'>
      <TextObject Name='txt_TipoFrete' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_TipoFrete]' Font='Arial, 7pt'/>
      <TextObject Name='txt_QntVol' Left='177.66' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_QntVol]' Font='Arial, 7pt'/>
      <TextObject Name='txt_Especie' Left='0.00' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_Especie]' Font='Arial, 7pt'/>
      <TextObject Name='txt_PesoBruto' Left='177.66' Top='12.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_PesoBruto]' Font='Arial, 7pt'/>
      <TextObject Name='txt_PesoLiq' Left='0.00' Top='24.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_PesoLiq]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoV' Width='355.32' Height='12.00'>
      <TextObject Name='txt_InfoCompl' Left='0.00' Top='0.00' Width='177.66' Height='12.00' CanGrow='true' Text='[p_InfoCompl]' Font='Arial, 7pt'/>
    </DataBand>
  </ReportPage>
</Report>";
            LoadFromString(layout);
            InternalInit();
        }
    }
}
