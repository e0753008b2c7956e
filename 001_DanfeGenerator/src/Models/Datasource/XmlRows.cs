/*
 * Typed, read-only-by-default views over the tables that ReadXml infers from the fiscal document
 * XML. Each class wraps one element's row and exposes its child elements and attributes as strings
 * through XmlRow.Get, which yields null both for an empty cell and for a column the document never
 * produced. Several classes serve more than one table (enderRow, localRow, taxRow, pagRow), so
 * which fields are filled depends on the table a row came from. Items are linked by the det_Id key
 * and by walking parent relations from a tax group up to imposto. The few setters write back into
 * the underlying DataRow, so every later read of that row sees the new value.
 */
namespace DanfeGenerator.Models.Datasource
{
    /// <summary>
    /// Elements of infCFe (sale and cancellation).
    /// </summary>
    public class infCFeRow : XmlRow
    {
        /// <summary>
        /// Id is an attribute of infCFe, and ReadXml turns attributes into columns just as it does
        /// child elements, so Get reads it the same way.
        /// </summary>
        public string Id => Get(nameof(Id));
        public string chCanc => Get(nameof(chCanc));
        /// <summary>
        /// dEmi and hEmi also exist on ideRow; each view reads only its own table, so a value held
        /// by ide is not seen here.
        /// </summary>
        public string dEmi => Get(nameof(dEmi));
        public string hEmi => Get(nameof(hEmi));
    }

    /// <summary>
    /// Elements of infNFe.
    /// </summary>
    public class infNFeRow : XmlRow
    {
        public string Id => Get(nameof(Id));
    }

    /// <summary>
    /// Elements of ide.
    /// </summary>
    public class ideRow : XmlRow
    {
        /// <summary>
        /// Shared by the CF-e and NF-e data sets; the fields of the other layout read null there
        /// because their columns are never created.
        /// </summary>
        public string cUF => Get(nameof(cUF));
        public string dEmi => Get(nameof(dEmi));
        public string hEmi => Get(nameof(hEmi));
        public string nCFe => Get(nameof(nCFe));
        public string nserieSAT => Get(nameof(nserieSAT));
        public string tpAmb => Get(nameof(tpAmb));
        public string signAC => Get(nameof(signAC));
        public string dhCont => Get(nameof(dhCont));
        public string dhEmi => Get(nameof(dhEmi));
        public string dhSaiEnt => Get(nameof(dhSaiEnt));
        /// <summary>
        /// Unlike Get, Set needs the column to exist, because the DataRow indexer throws for an
        /// unknown column name; a null value is stored as DBNull, so Get returns null afterwards.
        /// </summary>
        public string nNF { get => Get(nameof(nNF)); set => Set(nameof(nNF), value); }
        public string natOp => Get(nameof(natOp));
        public string serie => Get(nameof(serie));
        public string tpEmis => Get(nameof(tpEmis));
        public string tpNF => Get(nameof(tpNF));
        public string xJust => Get(nameof(xJust));
        /// <summary>
        /// Goes through Get, so it is true when no ide in the document has dhCont at all as well as
        /// when this row's cell is empty.
        /// </summary>
        public bool IsdhContNull() => IsNull(nameof(dhCont));
        public bool IsxJustNull() => IsNull(nameof(xJust));
    }

    /// <summary>
    /// Elements of emit.
    /// </summary>
    public class emitRow : XmlRow
    {
        public string CNPJ => Get(nameof(CNPJ));
        public string CPF => Get(nameof(CPF));
        public string IE => Get(nameof(IE));
        public string IEST => Get(nameof(IEST));
        public string IM => Get(nameof(IM));
        public string xFant => Get(nameof(xFant));
        public string xNome => Get(nameof(xNome));
        public bool IsIMNull() => IsNull(nameof(IM));
        public bool IsxFantNull() => IsNull(nameof(xFant));
    }

    /// <summary>
    /// Elements of enderEmit and enderDest.
    /// </summary>
    public class enderRow : XmlRow
    {
        /// <summary>
        /// One class for enderEmit and enderDest; the XmlRows view it came from decides which
        /// address it is.
        /// </summary>
        public string CEP => Get(nameof(CEP));
        public string UF => Get(nameof(UF));
        public string fone => Get(nameof(fone));
        public string nro => Get(nameof(nro));
        public string xBairro => Get(nameof(xBairro));
        public string xCpl => Get(nameof(xCpl));
        public string xLgr => Get(nameof(xLgr));
        public string xMun => Get(nameof(xMun));
        public string xPais => Get(nameof(xPais));
        public bool IsnroNull() => IsNull(nameof(nro));
        public bool IsxCplNull() => IsNull(nameof(xCpl));
    }

    /// <summary>
    /// Elements of dest.
    /// </summary>
    public class destRow : XmlRow
    {
        public string CNPJ => Get(nameof(CNPJ));
        public string CPF => Get(nameof(CPF));
        public string IE => Get(nameof(IE));
        public string idEstrangeiro => Get(nameof(idEstrangeiro));
        public string xNome => Get(nameof(xNome));
        /// <summary>
        /// The dest table only has a CNPJ or CPF column if some dest element carried it, so these
        /// return true in both the missing-column and empty-cell cases.
        /// </summary>
        public bool IsCNPJNull() => IsNull(nameof(CNPJ));
        public bool IsCPFNull() => IsNull(nameof(CPF));
        public bool IsxNomeNull() => IsNull(nameof(xNome));
    }

    /// <summary>
    /// Elements of det.
    /// </summary>
    public class detRow : XmlRow
    {
        public string infAdProd => Get(nameof(infAdProd));
        public bool IsinfAdProdNull() => IsNull(nameof(infAdProd));
    }

    /// <summary>
    /// Elements of prod; det_Id is the item it belongs to.
    /// </summary>
    public class prodRow : XmlRow
    {
        /// <summary>
        /// Amounts and quantities stay as the document's text; nothing here parses numbers, so
        /// callers do the conversion.
        /// </summary>
        public string CFOP => Get(nameof(CFOP));
        public string NCM => Get(nameof(NCM));
        public string cProd => Get(nameof(cProd));
        public string qCom => Get(nameof(qCom));
        public string uCom => Get(nameof(uCom));
        public string vDesc => Get(nameof(vDesc));
        public string vOutro => Get(nameof(vOutro));
        public string vProd => Get(nameof(vProd));
        public string vRatAcr => Get(nameof(vRatAcr));
        public string vRatDesc => Get(nameof(vRatDesc));
        public string vUnCom => Get(nameof(vUnCom));
        public string xProd => Get(nameof(xProd));
        public string qTrib => Get(nameof(qTrib));
        public string uTrib => Get(nameof(uTrib));
        public string vFrete => Get(nameof(vFrete));
        public string vSeg => Get(nameof(vSeg));
        public string vUnTrib => Get(nameof(vUnTrib));
        public bool IsvDescNull() => IsNull(nameof(vDesc));
        public bool IsvOutroNull() => IsNull(nameof(vOutro));
        public bool IsvRatAcrNull() => IsNull(nameof(vRatAcr));
        public bool IsvRatDescNull() => IsNull(nameof(vRatDesc));
        public bool IsvFreteNull() => IsNull(nameof(vFrete));
        public bool IsvSegNull() => IsNull(nameof(vSeg));
        /// <summary>
        /// ReadXml adds det_Id to tables nested under det; prod and imposto rows of the same item
        /// carry equal values, which is how an item's product and taxes are paired. Unlike Get, Key
        /// throws when the column is missing, and Convert.ToInt32 throws on DBNull.
        /// </summary>
        public int det_Id => Key(nameof(det_Id));
    }

    /// <summary>
    /// Elements of imposto; det_Id is the item it belongs to.
    /// </summary>
    public class impostoRow : XmlRow
    {
        public string vItem12741 => Get(nameof(vItem12741));
        public string vTotTrib => Get(nameof(vTotTrib));
        public bool IsvItem12741Null() => IsNull(nameof(vItem12741));
        /// <summary>
        /// Matches prodRow.det_Id of the same item; the tax groups reach this row through
        /// ICMSRow.impostoRow.
        /// </summary>
        public int det_Id => Key(nameof(det_Id));
    }

    /// <summary>
    /// Elements of an ICMS or IPI group (ICMS00, ICMSSN102, IPITrib, ...).
    /// </summary>
    public class taxRow : XmlRow
    {
        /// <summary>
        /// A single class covers every ICMS and IPI group table; columns a given group lacks read
        /// null instead of throwing.
        /// </summary>
        public string CST => Get(nameof(CST));
        public string CSOSN => Get(nameof(CSOSN));
        public string Orig => Get(nameof(Orig));
        public string orig => Get(nameof(orig));
        public string pICMS => Get(nameof(pICMS));
        public string vBC => Get(nameof(vBC));
        public string vICMS => Get(nameof(vICMS));
        public string pIPI => Get(nameof(pIPI));
        public string vIPI => Get(nameof(vIPI));
        public bool IspICMSNull() => IsNull(nameof(pICMS));
        public bool IsvBCNull() => IsNull(nameof(vBC));
        public bool IsvICMSNull() => IsNull(nameof(vICMS));
        /// <summary>
        /// Parent looks for a parent relation from a table named ICMS and returns null when there
        /// is none, for example on an IPITrib row.
        /// </summary>
        public ICMSRow ICMSRow => Parent<ICMSRow>("ICMS");
        /// <summary>
        /// Typed as ICMSRow because that class only navigates up to imposto, which an IPI element
        /// does as well. Example: IPITrib row, then IPIRow, then impostoRow, then det_Id gives the
        /// item whose prod row has the same det_Id.
        /// </summary>
        public ICMSRow IPIRow => Parent<ICMSRow>("IPI");
    }

    /// <summary>
    /// Elements of an item's ISSQN.
    /// </summary>
    public class ISSQNRow : XmlRow
    {
        /// <summary>
        /// No key or parent navigation is exposed, so these rows are not tied to an item here.
        /// </summary>
        public string vBC => Get(nameof(vBC));
        public string vDeducISSQN => Get(nameof(vDeducISSQN));
        public bool IsvDeducISSQNNull() => IsNull(nameof(vDeducISSQN));
    }

    /// <summary>
    /// Elements of a CF-e payment (MP).
    /// </summary>
    public class MPRow : XmlRow
    {
        /// <summary>
        /// Writable like ideRow.nNF; the cMP column must already exist in the MP table, or the
        /// write throws.
        /// </summary>
        public string cMP { get => Get(nameof(cMP)); set => Set(nameof(cMP), value); }
        public string vMP => Get(nameof(vMP));
    }

    /// <summary>
    /// Elements of pgto.
    /// </summary>
    public class pgtoRow : XmlRow
    {
        public string vTroco => Get(nameof(vTroco));
    }

    /// <summary>
    /// Elements of pag (with tPag and vPag up to version 3.10).
    /// </summary>
    public class pagRow : XmlRow
    {
        /// <summary>
        /// Serves both the pag and the detPag tables; on a table without vPag or tPag columns those
        /// properties read null.
        /// </summary>
        public string vPag => Get(nameof(vPag));
        public string vTroco => Get(nameof(vTroco));
        public bool IsvTrocoNull() => IsNull(nameof(vTroco));
        /// <summary>
        /// Writes the row in place, so the same payment read through any other view of this row
        /// shows the new code.
        /// </summary>
        public string tPag { get => Get(nameof(tPag)); set => Set(nameof(tPag), value); }
    }

    /// <summary>
    /// Elements of a CF-e total.
    /// </summary>
    public class totalRow : XmlRow
    {
        /// <summary>
        /// CF-e totals; the NF-e totals are read through ICMSTotRow.
        /// </summary>
        public string vCFe => Get(nameof(vCFe));
        public string vCFeLei12741 => Get(nameof(vCFeLei12741));
        public bool IsvCFeLei12741Null() => IsNull(nameof(vCFeLei12741));
    }

    /// <summary>
    /// Elements of ICMSTot.
    /// </summary>
    public class ICMSTotRow : XmlRow
    {
        public string vBC => Get(nameof(vBC));
        public string vBCST => Get(nameof(vBCST));
        public string vCOFINS => Get(nameof(vCOFINS));
        public string vDesc => Get(nameof(vDesc));
        public string vFrete => Get(nameof(vFrete));
        public string vICMS => Get(nameof(vICMS));
        public string vII => Get(nameof(vII));
        public string vIPI => Get(nameof(vIPI));
        public string vNF => Get(nameof(vNF));
        public string vOutro => Get(nameof(vOutro));
        public string vPIS => Get(nameof(vPIS));
        public string vProd => Get(nameof(vProd));
        public string vST => Get(nameof(vST));
        public string vSeg => Get(nameof(vSeg));
        public string vTotTrib => Get(nameof(vTotTrib));
    }

    /// <summary>
    /// Elements of DescAcrEntr.
    /// </summary>
    public class DescAcrEntrRow : XmlRow
    {
        public string vAcresSubtot => Get(nameof(vAcresSubtot));
        public string vDescSubtot => Get(nameof(vDescSubtot));
        /// <summary>
        /// Both are true when the document has no such element, since the column is then missing.
        /// </summary>
        public bool IsvAcresSubtotNull() => IsNull(nameof(vAcresSubtot));
        public bool IsvDescSubtotNull() => IsNull(nameof(vDescSubtot));
    }

    /// <summary>
    /// Elements of ISSQNtot.
    /// </summary>
    public class ISSQNtotRow : XmlRow
    {
        public string vBC => Get(nameof(vBC));
        public string vISS => Get(nameof(vISS));
        public string vServ => Get(nameof(vServ));
    }

    /// <summary>
    /// Elements of entrega and retirada.
    /// </summary>
    public class localRow : XmlRow
    {
        /// <summary>
        /// One class for entrega and retirada; which fields exist depends on the element each
        /// document carries.
        /// </summary>
        public string CEP => Get(nameof(CEP));
        public string CNPJ => Get(nameof(CNPJ));
        public string CPF => Get(nameof(CPF));
        public string IE => Get(nameof(IE));
        public string UF => Get(nameof(UF));
        public string cMun => Get(nameof(cMun));
        public string cPais => Get(nameof(cPais));
        public string email => Get(nameof(email));
        public string fone => Get(nameof(fone));
        public string nro => Get(nameof(nro));
        public string xBairro => Get(nameof(xBairro));
        public string xCpl => Get(nameof(xCpl));
        public string xLgr => Get(nameof(xLgr));
        public string xMun => Get(nameof(xMun));
        public string xNome => Get(nameof(xNome));
        public string xPais => Get(nameof(xPais));
        /// <summary>
        /// Each helper counts a missing column and an empty cell alike, through Get.
        /// </summary>
        public bool IsCEPNull() => IsNull(nameof(CEP));
        public bool IsfoneNull() => IsNull(nameof(fone));
        public bool IsCNPJNull() => IsNull(nameof(CNPJ));
        public bool IsxCplNull() => IsNull(nameof(xCpl));
    }

    /// <summary>
    /// Elements of obsFisco.
    /// </summary>
    public class obsFiscoRow : XmlRow
    {
        public string xCampo => Get(nameof(xCampo));
        public string xTexto => Get(nameof(xTexto));
    }

    /// <summary>
    /// Elements of infAdic.
    /// </summary>
    public class infAdicRow : XmlRow
    {
        public string infAdFisco => Get(nameof(infAdFisco));
        public string infCpl => Get(nameof(infCpl));
    }

    /// <summary>
    /// Elements of infProt.
    /// </summary>
    public class infProtRow : XmlRow
    {
        /// <summary>
        /// Present only when the document carries infProt; otherwise the view is empty, and
        /// indexing it throws.
        /// </summary>
        public string cStat => Get(nameof(cStat));
        public string dhRecbto => Get(nameof(dhRecbto));
        public string nProt => Get(nameof(nProt));
    }

    /// <summary>
    /// Elements of transp.
    /// </summary>
    public class transpRow : XmlRow
    {
        /// <summary>
        /// Same rule as the other setters: the column must exist, and null is stored as DBNull.
        /// </summary>
        public string modFrete { get => Get(nameof(modFrete)); set => Set(nameof(modFrete), value); }
    }

    /// <summary>
    /// Elements of transporta.
    /// </summary>
    public class transportaRow : XmlRow
    {
        public string CNPJ => Get(nameof(CNPJ));
        public string CPF => Get(nameof(CPF));
        public string IE => Get(nameof(IE));
        public string UF => Get(nameof(UF));
        public string xEnder => Get(nameof(xEnder));
        public string xMun => Get(nameof(xMun));
        public string xNome => Get(nameof(xNome));
        /// <summary>
        /// True when no transporta in the document has UF as well as when this one's is empty.
        /// </summary>
        public bool IsUFNull() => IsNull(nameof(UF));
    }

    /// <summary>
    /// Elements of veicTransp.
    /// </summary>
    public class veicTranspRow : XmlRow
    {
        public string RNTC => Get(nameof(RNTC));
        public string UF => Get(nameof(UF));
        public string placa => Get(nameof(placa));
    }

    /// <summary>
    /// Elements of vol.
    /// </summary>
    public class volRow : XmlRow
    {
        public string esp => Get(nameof(esp));
        public string marca => Get(nameof(marca));
        public string nVol => Get(nameof(nVol));
        public string pesoB => Get(nameof(pesoB));
        public string pesoL => Get(nameof(pesoL));
        public string qVol => Get(nameof(qVol));
    }

    /// <summary>
    /// Elements of dup.
    /// </summary>
    public class dupRow : XmlRow
    {
        public string dVenc => Get(nameof(dVenc));
        public string nDup => Get(nameof(nDup));
        public string vDup => Get(nameof(vDup));
    }

    /// <summary>
    /// Elements of fat.
    /// </summary>
    public class fatRow : XmlRow
    {
        public string nFat => Get(nameof(nFat));
        public string vDesc => Get(nameof(vDesc));
        public string vLiq => Get(nameof(vLiq));
        public string vOrig => Get(nameof(vOrig));
    }

    /// <summary>
    /// An ICMS or IPI element, which encloses the group and belongs to an imposto.
    /// </summary>
    public class ICMSRow : XmlRow
    {
        /// <summary>
        /// Second step of the walk from a tax group to its item: group, then ICMS or IPI, then
        /// imposto; null when no parent relation to imposto exists.
        /// </summary>
        public impostoRow impostoRow => Parent<impostoRow>("imposto");
    }
}
