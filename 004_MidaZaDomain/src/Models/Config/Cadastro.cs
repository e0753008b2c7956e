using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    [ExcludeFromCodeCoverage]
    public class Cadastro
    {
        /// <summary>
        /// Extra addresses, separated by ';', that receive the final XML of each note.
        /// </summary>
        public string EmailXmlStatusFinal { get; set; }
    }
}
