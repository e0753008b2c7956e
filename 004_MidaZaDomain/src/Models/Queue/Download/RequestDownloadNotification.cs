/*
 * Defines the messages that travel through the download queue. DownloadMessage pairs any
 * reference-type data with shared DownloadMetadata. The other two classes are the data shapes
 * carried in it: a list of multi-zip parts under one id, and a recurring request naming several
 * Cnpjs.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Models.Download;

namespace MidaZa.Domain.Models.Queue.Download
{
    [ExcludeFromCodeCoverage]
    public class DownloadMakeAvailableMultiData
    {
        public IList<DownloadZipMulti> DownloadZipMulti { get; set; }

        public string IdDownloadMulti { get; set; }
    }

    /// <summary>
    /// Sealed. The class constraint limits T to reference types, so Data can be null.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public sealed class DownloadMessage<T> where T : class
    {
        public T Data { get; set; }

        public DownloadMetadata Metadata { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class DownloadRecurrenceData
    {
        public IEnumerable<string> Cnpjs { get; set; }

        public string Email { get; set; }

        public long IdRecorrencia { get; set; }

        public DownloadRecurrenceType Type { get; set; }
    }
}
