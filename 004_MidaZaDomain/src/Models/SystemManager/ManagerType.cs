/*
 * Abstract base whose protected constructor allows only subclasses to create it; GestaoCrm starts
 * as true.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SystemManager
{
    [ExcludeFromCodeCoverage]
    public abstract class ManagerType
    {
        public bool GestaoCrm { get; set; } = true;

        protected ManagerType() { }
    }
}
