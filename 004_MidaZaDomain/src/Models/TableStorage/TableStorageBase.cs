/*
 * Base holding PartitionKey and RowKey, set only by the constructor; the private setters block
 * later changes from outside the class.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.TableStorage
{
    [ExcludeFromCodeCoverage]
    public class TableStorageBase
    {
        public string PartitionKey { get; private set; }
        public string RowKey { get; private set; }

        public TableStorageBase(string partitionKey, string rowKey)
        {
            PartitionKey = partitionKey;
            RowKey = rowKey;
        }
    }
}
