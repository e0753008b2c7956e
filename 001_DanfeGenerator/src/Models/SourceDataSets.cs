/*
 * Defines the three data set shapes that the document XML is read into, one per document kind,
 * each naming the element tables it reads as typed XmlRows views. Every property builds a new view
 * on each access by looking up a table by name in whatever ReadXml inferred, so a table the
 * document lacks yields an empty view rather than an error. The views wrap the live DataTables, so
 * values changed through row setters show in every later read. NF-e payments move between pag and
 * detPag across layouts, which the pag property and the layout 4.00 subclass resolve differently.
 */
using DanfeGenerator.Models.Datasource;

namespace DanfeGenerator.Models
{
    /// <summary>
    /// A CF-e (SAT sale) as read from its XML: the tables the DANFE is built from.
    /// </summary>
    public class CfeDataSet : XmlDataSet
    {
        /// <summary>
        /// Each access scans Tables again and builds a fresh view; holding it in a local avoids
        /// repeating the lookup inside loops.
        /// </summary>
        public XmlRows<infCFeRow> infCFe => Rows<infCFeRow>("infCFe");
        public XmlRows<ideRow> ide => Rows<ideRow>("ide");
        public XmlRows<emitRow> emit => Rows<emitRow>("emit");
        public XmlRows<enderRow> enderEmit => Rows<enderRow>("enderEmit");
        public XmlRows<destRow> dest => Rows<destRow>("dest");
        public XmlRows<detRow> det => Rows<detRow>("det");
        public XmlRows<prodRow> prod => Rows<prodRow>("prod");
        public XmlRows<impostoRow> imposto => Rows<impostoRow>("imposto");
        /// <summary>
        /// Each ICMS situation is its own table, so finding an item's group means checking every
        /// one; taxRow.ICMSRow and ICMSRow.impostoRow lead back to the item's det_Id.
        /// </summary>
        public XmlRows<taxRow> ICMS00 => Rows<taxRow>("ICMS00");
        public XmlRows<taxRow> ICMS40 => Rows<taxRow>("ICMS40");
        public XmlRows<taxRow> ICMSSN102 => Rows<taxRow>("ICMSSN102");
        public XmlRows<taxRow> ICMSSN900 => Rows<taxRow>("ICMSSN900");
        public XmlRows<ISSQNRow> ISSQN => Rows<ISSQNRow>("ISSQN");
        /// <summary>
        /// MPRow exposes a cMP setter, so a code rewritten here is what later readers of this table
        /// see.
        /// </summary>
        public XmlRows<MPRow> MP => Rows<MPRow>("MP");
        public XmlRows<pgtoRow> pgto => Rows<pgtoRow>("pgto");
        public XmlRows<totalRow> total => Rows<totalRow>("total");
        public XmlRows<ICMSTotRow> ICMSTot => Rows<ICMSTotRow>("ICMSTot");
        public XmlRows<DescAcrEntrRow> DescAcrEntr => Rows<DescAcrEntrRow>("DescAcrEntr");
        public XmlRows<ISSQNtotRow> ISSQNtot => Rows<ISSQNtotRow>("ISSQNtot");
        public XmlRows<localRow> entrega => Rows<localRow>("entrega");
        public XmlRows<obsFiscoRow> obsFisco => Rows<obsFiscoRow>("obsFisco");
        public XmlRows<infAdicRow> infAdic => Rows<infAdicRow>("infAdic");
    }

    /// <summary>
    /// A CF-e cancellation as read from its XML.
    /// </summary>
    public class CfeCancDataSet : XmlDataSet
    {
        /// <summary>
        /// A subset of CfeDataSet's tables: only these are named, even when the cancellation XML
        /// holds others.
        /// </summary>
        public XmlRows<infCFeRow> infCFe => Rows<infCFeRow>("infCFe");
        public XmlRows<ideRow> ide => Rows<ideRow>("ide");
        public XmlRows<emitRow> emit => Rows<emitRow>("emit");
        public XmlRows<enderRow> enderEmit => Rows<enderRow>("enderEmit");
        public XmlRows<destRow> dest => Rows<destRow>("dest");
        public XmlRows<totalRow> total => Rows<totalRow>("total");
        public XmlRows<obsFiscoRow> obsFisco => Rows<obsFiscoRow>("obsFisco");
    }

    /// <summary>
    /// An NF-e or NFC-e (portal namespace) as read from its XML.
    /// </summary>
    public class NfeDataSet : XmlDataSet
    {
        public XmlRows<infNFeRow> infNFe => Rows<infNFeRow>("infNFe");
        public XmlRows<ideRow> ide => Rows<ideRow>("ide");
        public XmlRows<emitRow> emit => Rows<emitRow>("emit");
        public XmlRows<enderRow> enderEmit => Rows<enderRow>("enderEmit");
        public XmlRows<destRow> dest => Rows<destRow>("dest");
        /// <summary>
        /// Uses the same enderRow class as enderEmit; only the table name differs.
        /// </summary>
        public XmlRows<enderRow> enderDest => Rows<enderRow>("enderDest");
        public XmlRows<localRow> retirada => Rows<localRow>("retirada");
        public XmlRows<localRow> entrega => Rows<localRow>("entrega");
        public XmlRows<detRow> det => Rows<detRow>("det");
        public XmlRows<prodRow> prod => Rows<prodRow>("prod");
        public XmlRows<impostoRow> imposto => Rows<impostoRow>("imposto");
        public XmlRows<taxRow> ICMS00 => Rows<taxRow>("ICMS00");
        public XmlRows<taxRow> ICMS02 => Rows<taxRow>("ICMS02");
        public XmlRows<taxRow> ICMS10 => Rows<taxRow>("ICMS10");
        public XmlRows<taxRow> ICMS15 => Rows<taxRow>("ICMS15");
        public XmlRows<taxRow> ICMS20 => Rows<taxRow>("ICMS20");
        public XmlRows<taxRow> ICMS30 => Rows<taxRow>("ICMS30");
        public XmlRows<taxRow> ICMS40 => Rows<taxRow>("ICMS40");
        public XmlRows<taxRow> ICMS51 => Rows<taxRow>("ICMS51");
        public XmlRows<taxRow> ICMS53 => Rows<taxRow>("ICMS53");
        public XmlRows<taxRow> ICMS60 => Rows<taxRow>("ICMS60");
        public XmlRows<taxRow> ICMS61 => Rows<taxRow>("ICMS61");
        public XmlRows<taxRow> ICMS70 => Rows<taxRow>("ICMS70");
        public XmlRows<taxRow> ICMS90 => Rows<taxRow>("ICMS90");
        public XmlRows<taxRow> ICMSPart => Rows<taxRow>("ICMSPart");
        public XmlRows<taxRow> ICMSST => Rows<taxRow>("ICMSST");
        public XmlRows<taxRow> ICMSSN101 => Rows<taxRow>("ICMSSN101");
        public XmlRows<taxRow> ICMSSN102 => Rows<taxRow>("ICMSSN102");
        public XmlRows<taxRow> ICMSSN201 => Rows<taxRow>("ICMSSN201");
        public XmlRows<taxRow> ICMSSN202 => Rows<taxRow>("ICMSSN202");
        public XmlRows<taxRow> ICMSSN500 => Rows<taxRow>("ICMSSN500");
        public XmlRows<taxRow> ICMSSN900 => Rows<taxRow>("ICMSSN900");
        /// <summary>
        /// IPITrib rows reach their item through taxRow.IPIRow rather than ICMSRow.
        /// </summary>
        public XmlRows<taxRow> IPITrib => Rows<taxRow>("IPITrib");
        public XmlRows<ICMSTotRow> ICMSTot => Rows<ICMSTotRow>("ICMSTot");
        public XmlRows<ISSQNtotRow> ISSQNtot => Rows<ISSQNtotRow>("ISSQNtot");
        public XmlRows<transpRow> transp => Rows<transpRow>("transp");
        public XmlRows<transportaRow> transporta => Rows<transportaRow>("transporta");
        public XmlRows<veicTranspRow> veicTransp => Rows<veicTranspRow>("veicTransp");
        public XmlRows<volRow> vol => Rows<volRow>("vol");
        public XmlRows<fatRow> fat => Rows<fatRow>("fat");
        public XmlRows<dupRow> dup => Rows<dupRow>("dup");
        /// <summary>
        /// The payments: pag elements in layout 3.10, detPag elements in 4.00, where they moved.
        /// </summary>
        public virtual XmlRows<pagRow> pag => Rows<pagRow>(Rows<pagRow>("detPag").Count > 0 ? "detPag" : "pag");
        public XmlRows<infAdicRow> infAdic => Rows<infAdicRow>("infAdic");
        public XmlRows<infProtRow> infProt => Rows<infProtRow>("infProt");
    }

    /// <summary>
    /// An NF-e or NFC-e of layout 4.00, whose payments are detPag elements inside pag.
    /// </summary>
    public class NfeDataSet4 : NfeDataSet
    {
        /// <summary>
        /// The base pag returns detPag rows whenever that table has any rows, and otherwise pag.
        /// Here pag always means the pag elements themselves. Example: a 4.00 document with one pag
        /// holding two detPag elements returns one row here and two through detPag, where the base
        /// property would return those two detPag rows.
        /// </summary>
        public override XmlRows<pagRow> pag => Rows<pagRow>("pag");
        public XmlRows<pagRow> detPag => Rows<pagRow>("detPag");
    }
}
