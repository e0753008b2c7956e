/*
 * A storage queue message that pairs a Document with the metadata describing where and how to
 * store it.
 */
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Models.StorageManager;

namespace MidaZa.Domain.Models.Queue.StorageManager
{
    [ExcludeFromCodeCoverage]
    public class StorageManagerMessage
    {
        public Document Document { get; set; }

        public StorageManagerMetadata StorageManagerMetadata { get; set; }
    }
}
