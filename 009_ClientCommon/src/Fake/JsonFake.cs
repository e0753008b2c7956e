namespace Client.Common.Fake
{
    /// <summary>
    /// Sales of the SAT's end-to-end test (TesteFimAFim): a CF-e of one real, in homologation.
    /// </summary>
    public static class JsonFake
    {
        public const string FromCfe =
            "{\"TpAmb\":2,\"natOp\":\"VENDA\",\"serie\":1,\"nNF\":1,\"indPag\":\"0\",\"tpEmis\":1,\"tpImp\":4," +
            "\"vNF\":1.00,\"vItem\":1.00,\"infCpl\":\"TESTE FIM A FIM\"," +
            "\"ItemNFCeList\":[{\"cProd\":\"1\",\"xProd\":\"TESTE FIM A FIM\",\"CFOP\":5102,\"uCom\":\"UN\",\"qCom\":1,\"vUnCom\":1.00," +
            "\"indRegra\":\"A\",\"CST_CSOSN\":\"40\",\"CST_PIS\":\"07\",\"CST_COF\":\"07\"}],\"PagNFCeList\":[{\"TPag\":1,\"VPag\":1.00}]}";
    }
}
