/*
 * Fabricante code as a byte, with a PersistenciaSessao flag.
 */
namespace Client.Common.External.Model
{
    public class FabricanteAutorizadoPdv
    {
        public byte Fabricante { get; set; }

        public bool PersistenciaSessao { get; set; }
    }
}
