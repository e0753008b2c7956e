using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Download
{
    /// <summary>
    /// A row of the download tables, addressed by partition and row key.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DownloadTableBase
    {
        public string PartitionKey { get; set; }

        public string RowKey { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class DownloadEntityBase : DownloadTableBase
    {
    }

    [ExcludeFromCodeCoverage]
    public class DownloadMultiEntity : DownloadTableBase
    {
    }

    [ExcludeFromCodeCoverage]
    public class DownloadRequestControlEntity : DownloadTableBase
    {
    }

    /// <summary>
    /// Which download a message or a lookup is about.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DownloadMetadata
    {
    }

    [ExcludeFromCodeCoverage]
    public class DownloadZipMulti
    {
    }
}
