/*
 * Holds a list of FabricanteAutorizadoPdv items and one bool, Utiliza.
 */
using System.Collections.Generic;

namespace Client.Common.External.Model
{
    public class ConfiguracoesPdv
    {
        public List<FabricanteAutorizadoPdv> Fabricantes_AutorizadosList { get; set; }

        public bool Utiliza { get; set; }
    }
}
