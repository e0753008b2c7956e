/*
 * Base entity whose PartitionKey and RowKey are set by the constructor; private setters keep code
 * outside the class from changing them afterwards.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal
{
    [ExcludeFromCodeCoverage]
    public class EmiteNotasTableBase
    {
        public EmiteNotasTableBase(string partitionKey, string rowKey)
        {
            PartitionKey = partitionKey;
            RowKey = rowKey;
        }
        public string PartitionKey { get; private set; }
        public string RowKey { get; private set; }
    }
}
