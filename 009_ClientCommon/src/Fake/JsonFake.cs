namespace Client.Common.Fake
{
    /// <summary>
    /// Sales of the SAT's end-to-end test (TesteFimAFim): a CF-e of one real, in homologation.
    /// </summary>
    public static class JsonFake
    {
        public const string FromCfe =
            "{\"TpAmb\":2,\"natOp\":\"VENDA\",\"serie\":1,\"nNF\":1,\"indPag\":\"0\",\"tpEmis\":1,\"tpImp\":4," +
            "\"vNF\":1.00,\"vItem\":1.00,\"infCpl\":\"TESTE FIM A FIM\"}";
    }
}
