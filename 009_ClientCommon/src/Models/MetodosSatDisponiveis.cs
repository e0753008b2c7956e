namespace Client.Common.Models
{
    /// <summary>
    /// Methods of the SAT hub; the name is the route of the method under the hub's url.
    /// </summary>
    public enum MetodosSatDisponiveis
    {
        enviarDadosVenda,
        cancelarDadosUltimaVenda,
        consultarSat,
        consultarStatus,
        consultarNumeroSessao,
        gestaoJSON,
        testeFimAFim
    }
}
