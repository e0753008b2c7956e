namespace Client.Common.Models
{
    /// <summary>
    /// SAT makers, by Id_fabricante of fabricantes_autorizados.
    /// </summary>
    public enum Fabricante
    {
        Elgin = 5,
        TanCa = 7,
        CSDC = 12,
        GPE = 13,
        Desabilitado = 90,
        MIDECPRO = 99
    }
}
