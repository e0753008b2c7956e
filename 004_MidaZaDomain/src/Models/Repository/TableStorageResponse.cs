/*
 * Status and reason pair: the constructor takes both values, and the public setters let either
 * change afterward.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Repository
{
    [ExcludeFromCodeCoverage]
    public class TableStorageResponse
    {
        public TableStorageResponse(int status, string reasonPhrase)
        {
            Status = status;
            ReasonPhrase = reasonPhrase;
        }

        public string ReasonPhrase { get; set; }
        public int Status { get; set; }
    }
}
