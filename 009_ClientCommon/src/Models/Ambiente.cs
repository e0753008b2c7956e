namespace Client.Common.Models
{
    /// <summary>
    /// tpAmb of the fiscal documents.
    /// </summary>
    public enum Ambiente
    {
        Producao = 1,
        Homologacao = 2
    }
}
