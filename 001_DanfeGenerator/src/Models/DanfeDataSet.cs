/*
 * Holds one document's printable data as sixteen tables built on the TypedTable and TypedRow
 * bases. Each nested table class passes its table name and column names to the base constructor.
 * Each row class reads and writes those columns through Get and Set keyed by nameof of the
 * property, so a property works only if its exact name is in its table's column list. Rows are
 * added through Add methods that hand a parent row and the values to the base AddRow: NFe rows get
 * null, vol rows take a transp row, and the rest take an NFe row.
 */
using System.Data;
using DanfeGenerator.Models.Datasource;

namespace DanfeGenerator.Models
{
    /// <summary>
    /// The document data the DANFE layouts print, one document per data set: NFe holds the
    /// document row and every other table belongs to it (vol belongs to transp). Values are the
    /// printed strings; emit.logo holds the logo bytes.
    /// </summary>
    public class DanfeDataSet : DataSet
    {
        /// <summary>
        /// Getter-only auto-properties whose initializers run before the constructor body, so every
        /// table exists when the constructor registers it. Each DanfeDataSet gets its own table
        /// instances, which matters because a DataTable can belong to only one DataSet at a time.
        /// </summary>
        public NFeDataTable NFe { get; } = new NFeDataTable();
        public emitDataTable emit { get; } = new emitDataTable();
        public destDataTable dest { get; } = new destDataTable();
        public prodDataTable prod { get; } = new prodDataTable();
        public totalDataTable total { get; } = new totalDataTable();
        public pagDataTable pag { get; } = new pagDataTable();
        /// <summary>
        /// SubTotais and SubTotaisAux share one class and column list; only the name passed here
        /// tells them apart. The names must differ, because a DataSet rejects two tables with the
        /// same name.
        /// </summary>
        public SubTotaisDataTable SubTotais { get; } = new SubTotaisDataTable("SubTotais");
        public SubTotaisDataTable SubTotaisAux { get; } = new SubTotaisDataTable("SubTotaisAux");
        public ISSQNDataTable ISSQN { get; } = new ISSQNDataTable();
        public infAdDataTable infAd { get; } = new infAdDataTable();
        /// <summary>
        /// entrega and retirada reuse localDataTable in the same way. The name given here is the
        /// table's name in the set, which is distinct from the infAd column that is also called
        /// entrega.
        /// </summary>
        public localDataTable entrega { get; } = new localDataTable("entrega");
        public localDataTable retirada { get; } = new localDataTable("retirada");
        public transpDataTable transp { get; } = new transpDataTable();
        /// <summary>
        /// Registered like every other table, though its Add method ties its rows to transp rows
        /// rather than to NFe rows.
        /// </summary>
        public volDataTable vol { get; } = new volDataTable();
        public dupDataTable dup { get; } = new dupDataTable();
        public fatDataTable fat { get; } = new fatDataTable();

        /// <summary>
        /// Only names the set and registers its tables; no DataRelation is defined in this
        /// constructor.
        /// </summary>
        public DanfeDataSet()
        {
            // DataSetName becomes the root element when the set is written with WriteXml.
            DataSetName = "DanfeDataSet";
            // Tables keep the order of this array, so Tables[0] is NFe and Tables[15] is fat. Any
            // code that reaches a table by position depends on this list.
            Tables.AddRange(new DataTable[] { NFe, emit, dest, prod, total, pag, SubTotais, SubTotaisAux, ISSQN, infAd, entrega, retirada, transp, vol, dup, fat });
        }

        /// <summary>
        /// The top-level table: the only one whose Add method passes no parent row.
        /// </summary>
        public class NFeDataTable : TypedTable<NFeRow>
        {
            /// <summary>
            /// The first argument is the table name and the rest are columns. Id and codBarras are
            /// listed, but NFeRow has no property for them, so they are reachable only by column
            /// name.
            /// </summary>
            public NFeDataTable() : base("NFe", "Id", "cStat", "nProt", "dhRecbto", "natOp", "nNF", "serie", "tpNF", "tpAmb", "nSerieSAT", "tpEmis", "cUF", "chave", "codBarras", "dEmi", "dSaiEnt", "hSaiEnt") { }
            /// <summary>
            /// Passes null as the parent because an NFe row heads the document; the values are
            /// handed to AddRow unchanged.
            /// </summary>
            public NFeRow AddNFeRow(params object[] values) => AddRow(null, values);
        }

        /// <summary>
        /// Every property goes through Get or Set with nameof, so renaming a property without
        /// renaming its column in the table's base call points the property at a column that does
        /// not exist.
        /// </summary>
        public class NFeRow : TypedRow
        {
            /// <summary>
            /// Internal and built from a DataRowBuilder, which a DataTable supplies while it
            /// creates a row, so callers outside this assembly get rows from the table rather than
            /// constructing them.
            /// </summary>
            internal NFeRow(DataRowBuilder builder) : base(builder) { }
            public string cStat { get => Get(nameof(cStat)); set => Set(nameof(cStat), value); }
            public string nProt { get => Get(nameof(nProt)); set => Set(nameof(nProt), value); }
            public string dhRecbto { get => Get(nameof(dhRecbto)); set => Set(nameof(dhRecbto), value); }
            public string natOp { get => Get(nameof(natOp)); set => Set(nameof(natOp), value); }
            public string nNF { get => Get(nameof(nNF)); set => Set(nameof(nNF), value); }
            public string serie { get => Get(nameof(serie)); set => Set(nameof(serie), value); }
            public string tpNF { get => Get(nameof(tpNF)); set => Set(nameof(tpNF), value); }
            public string tpAmb { get => Get(nameof(tpAmb)); set => Set(nameof(tpAmb), value); }
            public string nSerieSAT { get => Get(nameof(nSerieSAT)); set => Set(nameof(nSerieSAT), value); }
            public string tpEmis { get => Get(nameof(tpEmis)); set => Set(nameof(tpEmis), value); }
            public string cUF { get => Get(nameof(cUF)); set => Set(nameof(cUF), value); }
            public string chave { get => Get(nameof(chave)); set => Set(nameof(chave), value); }
            public string dEmi { get => Get(nameof(dEmi)); set => Set(nameof(dEmi), value); }
            public string dSaiEnt { get => Get(nameof(dSaiEnt)); set => Set(nameof(dSaiEnt), value); }
            public string hSaiEnt { get => Get(nameof(hSaiEnt)); set => Set(nameof(hSaiEnt), value); }
        }

        /// <summary>
        /// All seventeen listed columns have a matching emitRow property.
        /// </summary>
        public class emitDataTable : TypedTable<emitRow>
        {
            public emitDataTable() : base("emit", "CNPJ", "xNome", "xFant", "documento", "xLgr", "nro", "xCpl", "xBairro", "xMun", "UF", "CEP", "xPais", "fone", "IE", "IEST", "IM", "logo") { }
            /// <summary>
            /// The parameter is typed as NFeRow, so only a document row can be passed as the
            /// issuer's parent.
            /// </summary>
            public emitRow AddemitRow(NFeRow parent, params object[] values) => AddRow(parent, values);
        }

        public class emitRow : TypedRow
        {
            internal emitRow(DataRowBuilder builder) : base(builder) { }
            public string CNPJ { get => Get(nameof(CNPJ)); set => Set(nameof(CNPJ), value); }
            public string xNome { get => Get(nameof(xNome)); set => Set(nameof(xNome), value); }
            public string xFant { get => Get(nameof(xFant)); set => Set(nameof(xFant), value); }
            public string documento { get => Get(nameof(documento)); set => Set(nameof(documento), value); }
            public string xLgr { get => Get(nameof(xLgr)); set => Set(nameof(xLgr), value); }
            public string nro { get => Get(nameof(nro)); set => Set(nameof(nro), value); }
            public string xCpl { get => Get(nameof(xCpl)); set => Set(nameof(xCpl), value); }
            public string xBairro { get => Get(nameof(xBairro)); set => Set(nameof(xBairro), value); }
            public string xMun { get => Get(nameof(xMun)); set => Set(nameof(xMun), value); }
            public string UF { get => Get(nameof(UF)); set => Set(nameof(UF), value); }
            public string CEP { get => Get(nameof(CEP)); set => Set(nameof(CEP), value); }
            public string xPais { get => Get(nameof(xPais)); set => Set(nameof(xPais), value); }
            public string fone { get => Get(nameof(fone)); set => Set(nameof(fone), value); }
            public string IE { get => Get(nameof(IE)); set => Set(nameof(IE), value); }
            public string IEST { get => Get(nameof(IEST)); set => Set(nameof(IEST), value); }
            public string IM { get => Get(nameof(IM)); set => Set(nameof(IM), value); }
            /// <summary>
            /// Read with Get&lt;byte[]&gt; instead of the plain Get that every other row property
            /// here uses, so the stored bytes come back as an array.
            /// </summary>
            public byte[] logo { get => Get<byte[]>(nameof(logo)); set => Set(nameof(logo), value); }
        }

        public class destDataTable : TypedTable<destRow>
        {
            /// <summary>
            /// Unlike emit, dest has CPF but no CNPJ column and no xPais; each of its twelve
            /// columns has a matching property.
            /// </summary>
            public destDataTable() : base("dest", "CPF", "xNome", "documento", "xLgr", "nro", "xCpl", "xBairro", "xMun", "UF", "CEP", "fone", "IE") { }
            public destRow AdddestRow(NFeRow parent, params object[] values) => AddRow(parent, values);
        }

        public class destRow : TypedRow
        {
            internal destRow(DataRowBuilder builder) : base(builder) { }
            public string CPF { get => Get(nameof(CPF)); set => Set(nameof(CPF), value); }
            public string xNome { get => Get(nameof(xNome)); set => Set(nameof(xNome), value); }
            public string documento { get => Get(nameof(documento)); set => Set(nameof(documento), value); }
            public string xLgr { get => Get(nameof(xLgr)); set => Set(nameof(xLgr), value); }
            public string nro { get => Get(nameof(nro)); set => Set(nameof(nro), value); }
            public string xCpl { get => Get(nameof(xCpl)); set => Set(nameof(xCpl), value); }
            public string xBairro { get => Get(nameof(xBairro)); set => Set(nameof(xBairro), value); }
            public string xMun { get => Get(nameof(xMun)); set => Set(nameof(xMun), value); }
            public string UF { get => Get(nameof(UF)); set => Set(nameof(UF), value); }
            public string CEP { get => Get(nameof(CEP)); set => Set(nameof(CEP), value); }
            public string fone { get => Get(nameof(fone)); set => Set(nameof(fone), value); }
            public string IE { get => Get(nameof(IE)); set => Set(nameof(IE), value); }
        }

        public class prodDataTable : TypedTable<prodRow>
        {
            /// <summary>
            /// Twenty-five columns, of which the last five, vOutro through vICMSST, have no prodRow
            /// property. A property added for one of them must be named exactly after its column.
            /// </summary>
            public prodDataTable() : base("prod", "cProd", "xProd", "NCM", "CFOP", "uTrib", "qTrib", "vUnit", "vTotal", "CST", "vBC", "vICMS", "vIPI", "pICMS", "pIPI", "infAdProd", "vTotTrib", "indexProd", "sDescricao", "vValor", "vDesc", "vOutro", "vSeg", "vFrete", "vBCST", "vICMSST") { }
            /// <summary>
            /// Called once per item row; nothing here limits how many prod rows share one NFe
            /// parent.
            /// </summary>
            public prodRow AddprodRow(NFeRow parent, params object[] values) => AddRow(parent, values);
        }

        public class prodRow : TypedRow
        {
            internal prodRow(DataRowBuilder builder) : base(builder) { }
            public string cProd { get => Get(nameof(cProd)); set => Set(nameof(cProd), value); }
            public string xProd { get => Get(nameof(xProd)); set => Set(nameof(xProd), value); }
            public string NCM { get => Get(nameof(NCM)); set => Set(nameof(NCM), value); }
            public string CFOP { get => Get(nameof(CFOP)); set => Set(nameof(CFOP), value); }
            public string uTrib { get => Get(nameof(uTrib)); set => Set(nameof(uTrib), value); }
            public string qTrib { get => Get(nameof(qTrib)); set => Set(nameof(qTrib), value); }
            public string vUnit { get => Get(nameof(vUnit)); set => Set(nameof(vUnit), value); }
            public string vTotal { get => Get(nameof(vTotal)); set => Set(nameof(vTotal), value); }
            public string CST { get => Get(nameof(CST)); set => Set(nameof(CST), value); }
            public string vBC { get => Get(nameof(vBC)); set => Set(nameof(vBC), value); }
            public string vICMS { get => Get(nameof(vICMS)); set => Set(nameof(vICMS), value); }
            public string vIPI { get => Get(nameof(vIPI)); set => Set(nameof(vIPI), value); }
            public string pICMS { get => Get(nameof(pICMS)); set => Set(nameof(pICMS), value); }
            public string pIPI { get => Get(nameof(pIPI)); set => Set(nameof(pIPI), value); }
            public string infAdProd { get => Get(nameof(infAdProd)); set => Set(nameof(infAdProd), value); }
            public string vTotTrib { get => Get(nameof(vTotTrib)); set => Set(nameof(vTotTrib), value); }
            public string indexProd { get => Get(nameof(indexProd)); set => Set(nameof(indexProd), value); }
            public string sDescricao { get => Get(nameof(sDescricao)); set => Set(nameof(sDescricao), value); }
            public string vValor { get => Get(nameof(vValor)); set => Set(nameof(vValor), value); }
            public string vDesc { get => Get(nameof(vDesc)); set => Set(nameof(vDesc), value); }
        }

        public class totalDataTable : TypedTable<totalRow>
        {
            /// <summary>
            /// vII, vPIS, vCOFINS, qItens, vDescSubtot and vAcresSubtot are columns without a
            /// totalRow property; the other sixteen each have one.
            /// </summary>
            public totalDataTable() : base("total", "vBC", "vICMS", "vBCST", "vST", "vProd", "vFrete", "vSeg", "vDesc", "vII", "vIPI", "vPIS", "vCOFINS", "vOutro", "vNF", "vTotTrib", "qItens", "vDescSubtot", "vAcresSubtot", "vBCIBSCBS", "vCBS", "vIBSUF", "vIBSMun") { }
            public totalRow AddtotalRow(NFeRow parent, params object[] values) => AddRow(parent, values);
        }

        public class totalRow : TypedRow
        {
            internal totalRow(DataRowBuilder builder) : base(builder) { }
            public string vBC { get => Get(nameof(vBC)); set => Set(nameof(vBC), value); }
            public string vICMS { get => Get(nameof(vICMS)); set => Set(nameof(vICMS), value); }
            public string vBCST { get => Get(nameof(vBCST)); set => Set(nameof(vBCST), value); }
            public string vST { get => Get(nameof(vST)); set => Set(nameof(vST), value); }
            public string vProd { get => Get(nameof(vProd)); set => Set(nameof(vProd), value); }
            public string vFrete { get => Get(nameof(vFrete)); set => Set(nameof(vFrete), value); }
            public string vSeg { get => Get(nameof(vSeg)); set => Set(nameof(vSeg), value); }
            public string vDesc { get => Get(nameof(vDesc)); set => Set(nameof(vDesc), value); }
            public string vIPI { get => Get(nameof(vIPI)); set => Set(nameof(vIPI), value); }
            public string vOutro { get => Get(nameof(vOutro)); set => Set(nameof(vOutro), value); }
            public string vNF { get => Get(nameof(vNF)); set => Set(nameof(vNF), value); }
            public string vTotTrib { get => Get(nameof(vTotTrib)); set => Set(nameof(vTotTrib), value); }
            public string vBCIBSCBS { get => Get(nameof(vBCIBSCBS)); set => Set(nameof(vBCIBSCBS), value); }
            public string vCBS { get => Get(nameof(vCBS)); set => Set(nameof(vCBS), value); }
            public string vIBSUF { get => Get(nameof(vIBSUF)); set => Set(nameof(vIBSUF), value); }
            public string vIBSMun { get => Get(nameof(vIBSMun)); set => Set(nameof(vIBSMun), value); }
        }

        public class pagDataTable : TypedTable<pagRow>
        {
            /// <summary>
            /// tPag is kept as the string given, so finding its label in Consts.MethodsOfPayment
            /// needs the two-digit form used as that table's key.
            /// </summary>
            public pagDataTable() : base("pag", "tPag", "vPag") { }
            /// <summary>
            /// Several pag rows may be added under the same NFe parent; they stay in insertion
            /// order.
            /// </summary>
            public pagRow AddpagRow(NFeRow parent, params object[] values) => AddRow(parent, values);
        }

        public class pagRow : TypedRow
        {
            internal pagRow(DataRowBuilder builder) : base(builder) { }
            public string tPag { get => Get(nameof(tPag)); set => Set(nameof(tPag), value); }
            public string vPag { get => Get(nameof(vPag)); set => Set(nameof(vPag), value); }
        }

        public class SubTotaisDataTable : TypedTable<SubTotaisRow>
        {
            /// <summary>
            /// The name parameter lets this one class serve both SubTotais and SubTotaisAux with
            /// the same two columns.
            /// </summary>
            public SubTotaisDataTable(string name) : base(name, "Descricao", "Valor") { }
            public SubTotaisRow AddSubTotaisRow(NFeRow parent, params object[] values) => AddRow(parent, values);
            /// <summary>
            /// Does exactly what AddSubTotaisRow does. The row lands in whichever instance the
            /// method is called on, so SubTotaisAux.AddSubTotaisRow still fills SubTotaisAux.
            /// </summary>
            public SubTotaisRow AddSubTotaisAuxRow(NFeRow parent, params object[] values) => AddRow(parent, values);
        }

        public class SubTotaisRow : TypedRow
        {
            internal SubTotaisRow(DataRowBuilder builder) : base(builder) { }
            public string Descricao { get => Get(nameof(Descricao)); set => Set(nameof(Descricao), value); }
            public string Valor { get => Get(nameof(Valor)); set => Set(nameof(Valor), value); }
        }

        public class ISSQNDataTable : TypedTable<ISSQNRow>
        {
            public ISSQNDataTable() : base("ISSQN", "vBC", "vServ", "vISS") { }
            /// <summary>
            /// These accessors use the DataColumnCollection string indexer. It looks the column up
            /// on every access and returns null, rather than throwing, when no column has that
            /// name.
            /// </summary>
            public DataColumn vBCColumn => Columns["vBC"];
            public DataColumn vServColumn => Columns["vServ"];
            public DataColumn vISSColumn => Columns["vISS"];
            public ISSQNRow AddISSQNRow(NFeRow parent, params object[] values) => AddRow(parent, values);
        }

        public class ISSQNRow : TypedRow
        {
            internal ISSQNRow(DataRowBuilder builder) : base(builder) { }
            public string vBC { get => Get(nameof(vBC)); set => Set(nameof(vBC), value); }
            public string vServ { get => Get(nameof(vServ)); set => Set(nameof(vServ), value); }
            public string vISS { get => Get(nameof(vISS)); set => Set(nameof(vISS), value); }
        }

        public class infAdDataTable : TypedTable<infAdRow>
        {
            /// <summary>
            /// Includes a column named entrega alongside the separate entrega table; each of the
            /// six columns has a property and a column accessor.
            /// </summary>
            public infAdDataTable() : base("infAd", "infAdFisco", "infCpl", "obsCont", "xJust", "dhCont", "entrega") { }
            public DataColumn infAdFiscoColumn => Columns["infAdFisco"];
            public DataColumn infCplColumn => Columns["infCpl"];
            public DataColumn obsContColumn => Columns["obsCont"];
            public DataColumn xJustColumn => Columns["xJust"];
            public DataColumn dhContColumn => Columns["dhCont"];
            /// <summary>
            /// Same lookup as the ISSQN accessors: it returns null if the column name in the base
            /// call is ever changed.
            /// </summary>
            public DataColumn entregaColumn => Columns["entrega"];
            public infAdRow AddinfAdRow(NFeRow parent, params object[] values) => AddRow(parent, values);
        }

        public class infAdRow : TypedRow
        {
            internal infAdRow(DataRowBuilder builder) : base(builder) { }
            public string infAdFisco { get => Get(nameof(infAdFisco)); set => Set(nameof(infAdFisco), value); }
            public string infCpl { get => Get(nameof(infCpl)); set => Set(nameof(infCpl), value); }
            public string obsCont { get => Get(nameof(obsCont)); set => Set(nameof(obsCont), value); }
            public string xJust { get => Get(nameof(xJust)); set => Set(nameof(xJust), value); }
            public string dhCont { get => Get(nameof(dhCont)); set => Set(nameof(dhCont), value); }
            /// <summary>
            /// Reads this row's own entrega column, not the rows of the entrega table.
            /// </summary>
            public string entrega { get => Get(nameof(entrega)); set => Set(nameof(entrega), value); }
        }

        public class localDataTable : TypedTable<localRow>
        {
            /// <summary>
            /// cPais, xPais and email are columns without a localRow property; the remaining
            /// thirteen each have one.
            /// </summary>
            public localDataTable(string name) : base(name, "CPF", "CNPJ", "xNome", "xCpl", "nro", "cMun", "xMun", "UF", "CEP", "cPais", "xPais", "fone", "email", "IE", "xLgr", "xBairro") { }
            public localRow AddentregaRow(NFeRow parent, params object[] values) => AddRow(parent, values);
            /// <summary>
            /// Same body as AddentregaRow. The target table is the instance it is called on, so
            /// retirada.AddentregaRow adds to retirada.
            /// </summary>
            public localRow AddretiradaRow(NFeRow parent, params object[] values) => AddRow(parent, values);
        }

        public class localRow : TypedRow
        {
            internal localRow(DataRowBuilder builder) : base(builder) { }
            public string CPF { get => Get(nameof(CPF)); set => Set(nameof(CPF), value); }
            public string CNPJ { get => Get(nameof(CNPJ)); set => Set(nameof(CNPJ), value); }
            public string xNome { get => Get(nameof(xNome)); set => Set(nameof(xNome), value); }
            public string xCpl { get => Get(nameof(xCpl)); set => Set(nameof(xCpl), value); }
            public string nro { get => Get(nameof(nro)); set => Set(nameof(nro), value); }
            public string cMun { get => Get(nameof(cMun)); set => Set(nameof(cMun), value); }
            public string xMun { get => Get(nameof(xMun)); set => Set(nameof(xMun), value); }
            public string UF { get => Get(nameof(UF)); set => Set(nameof(UF), value); }
            public string CEP { get => Get(nameof(CEP)); set => Set(nameof(CEP), value); }
            public string fone { get => Get(nameof(fone)); set => Set(nameof(fone), value); }
            public string IE { get => Get(nameof(IE)); set => Set(nameof(IE), value); }
            public string xLgr { get => Get(nameof(xLgr)); set => Set(nameof(xLgr), value); }
            public string xBairro { get => Get(nameof(xBairro)); set => Set(nameof(xBairro), value); }
        }

        public class transpDataTable : TypedTable<transpRow>
        {
            /// <summary>
            /// All ten columns have a matching transpRow property. Besides NFe, this is the only
            /// table whose rows other rows are added under.
            /// </summary>
            public transpDataTable() : base("transp", "modFrete", "xNome", "xEnder", "xMun", "UF", "IE", "documento", "veiPlaca", "veiUF", "veiRNTC") { }
            public transpRow AddtranspRow(NFeRow parent, params object[] values) => AddRow(parent, values);
        }

        public class transpRow : TypedRow
        {
            internal transpRow(DataRowBuilder builder) : base(builder) { }
            public string modFrete { get => Get(nameof(modFrete)); set => Set(nameof(modFrete), value); }
            public string xNome { get => Get(nameof(xNome)); set => Set(nameof(xNome), value); }
            public string xEnder { get => Get(nameof(xEnder)); set => Set(nameof(xEnder), value); }
            public string xMun { get => Get(nameof(xMun)); set => Set(nameof(xMun), value); }
            public string UF { get => Get(nameof(UF)); set => Set(nameof(UF), value); }
            public string IE { get => Get(nameof(IE)); set => Set(nameof(IE), value); }
            public string documento { get => Get(nameof(documento)); set => Set(nameof(documento), value); }
            public string veiPlaca { get => Get(nameof(veiPlaca)); set => Set(nameof(veiPlaca), value); }
            public string veiUF { get => Get(nameof(veiUF)); set => Set(nameof(veiUF), value); }
            public string veiRNTC { get => Get(nameof(veiRNTC)); set => Set(nameof(veiRNTC), value); }
        }

        public class volDataTable : TypedTable<volRow>
        {
            public volDataTable() : base("vol", "qVol", "esp", "marca", "nVol", "pesoL", "pesoB") { }
            /// <summary>
            /// Takes a transpRow, so each volume is added under a transport row that must exist
            /// first, not directly under the NFe row.
            /// </summary>
            public volRow AddvolRow(transpRow parent, params object[] values) => AddRow(parent, values);
        }

        public class volRow : TypedRow
        {
            internal volRow(DataRowBuilder builder) : base(builder) { }
            public string qVol { get => Get(nameof(qVol)); set => Set(nameof(qVol), value); }
            public string esp { get => Get(nameof(esp)); set => Set(nameof(esp), value); }
            public string marca { get => Get(nameof(marca)); set => Set(nameof(marca), value); }
            public string nVol { get => Get(nameof(nVol)); set => Set(nameof(nVol), value); }
            public string pesoL { get => Get(nameof(pesoL)); set => Set(nameof(pesoL), value); }
            public string pesoB { get => Get(nameof(pesoB)); set => Set(nameof(pesoB), value); }
        }

        public class dupDataTable : TypedTable<dupRow>
        {
            /// <summary>
            /// All three columns have properties. Several dup rows can sit under one NFe parent, in
            /// the order they are added.
            /// </summary>
            public dupDataTable() : base("dup", "nDup", "dVenc", "vDup") { }
            public dupRow AdddupRow(NFeRow parent, params object[] values) => AddRow(parent, values);
        }

        public class dupRow : TypedRow
        {
            internal dupRow(DataRowBuilder builder) : base(builder) { }
            public string nDup { get => Get(nameof(nDup)); set => Set(nameof(nDup), value); }
            public string dVenc { get => Get(nameof(dVenc)); set => Set(nameof(dVenc), value); }
            public string vDup { get => Get(nameof(vDup)); set => Set(nameof(vDup), value); }
        }

        public class fatDataTable : TypedTable<fatRow>
        {
            /// <summary>
            /// All four columns have a matching fatRow property.
            /// </summary>
            public fatDataTable() : base("fat", "nFat", "vOrig", "vDesc", "vLiq") { }
            public fatRow AddfatRow(NFeRow parent, params object[] values) => AddRow(parent, values);
        }

        public class fatRow : TypedRow
        {
            internal fatRow(DataRowBuilder builder) : base(builder) { }
            public string nFat { get => Get(nameof(nFat)); set => Set(nameof(nFat), value); }
            public string vOrig { get => Get(nameof(vOrig)); set => Set(nameof(vOrig), value); }
            public string vDesc { get => Get(nameof(vDesc)); set => Set(nameof(vDesc), value); }
            public string vLiq { get => Get(nameof(vLiq)); set => Set(nameof(vLiq), value); }
        }
    }
}
