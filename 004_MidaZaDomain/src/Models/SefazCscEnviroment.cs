namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Csc environment; unlike SefazEnvironment, production is 0 and homologation is 1.
    /// </summary>
    public enum SefazCscEnviroment : int
    {
        Production = 0,
        Homologation = 1
    }
}
