using System.Collections.Generic;
using Client.Common.Models;

namespace Client.BLL.Infrastructure;

/// <summary>
/// File of the SAT library of each maker, inside the maker's and model's folder.
/// </summary>
public static class LibraryNames
{
    public static readonly Dictionary<Fabricante, string> LinuxLibraryNames = new()
    {
        { Fabricante.Elgin, "libsat.so" },
        { Fabricante.TanCa, "libsat.so" },
        { Fabricante.CSDC, "libsat.so" },
        { Fabricante.MIDECPRO, "libsat.so" }
    };

    public static readonly Dictionary<Fabricante, string> WindowsLibraryNames = new()
    {
        { Fabricante.Elgin, "SAT.dll" },
        { Fabricante.TanCa, "SAT.dll" },
        { Fabricante.CSDC, "SAT.dll" },
        { Fabricante.MIDECPRO, "SAT.dll" }
    };
}
