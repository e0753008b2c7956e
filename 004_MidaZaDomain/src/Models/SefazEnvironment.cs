namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Environment with Prod and Hml as aliases for 1 and 2; Mock is 3 and None is 0.
    /// </summary>
    public enum SefazEnvironment : int
    {
        None = 0,
        Producao = 1,
        Homologacao = 2,
        Mock = 3,
        Prod = 1,
        Hml = 2
    }
}
