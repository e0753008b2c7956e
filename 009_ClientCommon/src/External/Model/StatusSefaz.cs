namespace Client.Common.External.Model
{
    /// <summary>
    /// Status code of the authority as the cloud lists it, with what it means for each operation.
    /// </summary>
    public class StatusSefaz
    {
        public string cStat { get; set; }

        public string Descricao { get; set; }

        public string Indicador_Autorizacao { get; set; }

        public string Indicador_Canc_Inut { get; set; }

        public string Indicador_Consulta { get; set; }
    }
}
