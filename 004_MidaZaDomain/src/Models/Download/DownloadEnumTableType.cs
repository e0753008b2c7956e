/*
 * Single or Multi table type for downloads, valued 1 and 2.
 */
using System;

namespace MidaZa.Domain.Models.Download
{
    public enum DownloadEnumTableType : int
    {
        Single = 1,
        Multi = 2
    }
}
