namespace Client.Common.Models
{
    public static class NomeFabricante
    {
        /// <summary>
        /// Name of the SAT maker with that Id_fabricante; an id with no name gives the number.
        /// </summary>
        public static string RetornaNomeFabricante(int? fabricante) =>
            fabricante == null ? string.Empty : ((Fabricante)fabricante.Value).ToString();
    }
}
